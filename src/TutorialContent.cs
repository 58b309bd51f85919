/*
 * Asset holding a tutorial's pages. Each page has a title translation key and content blocks, and
 * each block may carry an image, a video and a body text key; TutorialManager finds the asset by
 * its name.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Video;

[CreateAssetMenu]
public class TutorialContent : ScriptableObject
{
	[Serializable]
	public class TutorialPage
	{
		[Serializable]
		public class Content
		{
			public Sprite Image;

			public VideoClip Video;

			public string BodyTranslationKey;

			public TextAlignmentOptions Alignment;
		}

		public string TitleTranslationKey;

		public List<Content> pageBody;
	}

	public List<TutorialPage> pages;
}
