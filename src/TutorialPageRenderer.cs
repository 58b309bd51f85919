/*
 * Builds one tutorial page in the UI. It sets the title, removes what it built for the previous
 * page, and then clones the image, video and text templates into the content container for each
 * block.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class TutorialPageRenderer : MonoBehaviour
{
	/// <summary>
	/// Tracks only the clones this renderer made, so the templates themselves are never destroyed.
	/// </summary>
	private readonly List<GameObject> contentInstances = new List<GameObject>();

	[Header("Templates")]
	[SerializeField]
	private Image ImgTemplate;

	[SerializeField]
	private AnimatedImage VideoTemplate;

	[SerializeField]
	private TranslateTextmeshPro TextTemplate;

	[Header("References")]
	[SerializeField]
	private TranslateTextmeshPro TitleText;

	[SerializeField]
	private RectTransform ContentContainer;

	public void SetPage(TutorialContent.TutorialPage page)
	{
		TitleText.setText(page.TitleTranslationKey);
		while (contentInstances.Count > 0)
		{
			// Destroy takes effect at the end of the frame, while the entry leaves the list at
			// once.
			Object.Destroy(contentInstances[0]);
			contentInstances.RemoveAt(0);
		}
		foreach (TutorialContent.TutorialPage.Content item in page.pageBody)
		{
			// A block yields up to three elements, always in the order image, video, text, each
			// added under the container.
			if (item.Image != null)
			{
				CreateImage(item.Image);
			}
			if (item.Video != null)
			{
				CreateVideo(item.Video);
			}
			// A block with an empty key adds no text.
			if (item.BodyTranslationKey != "")
			{
				CreateText(item.BodyTranslationKey, item.Alignment);
			}
		}
	}

	private void CreateImage(Sprite sprite)
	{
		Image image = Object.Instantiate(ImgTemplate, ContentContainer);
		image.sprite = sprite;
		contentInstances.Add(image.gameObject);
	}

	private void CreateText(string text, TextAlignmentOptions alignment)
	{
		TranslateTextmeshPro translateTextmeshPro = Object.Instantiate(TextTemplate, ContentContainer);
		translateTextmeshPro.TextComponent.alignment = alignment;
		translateTextmeshPro.setText(text);
		contentInstances.Add(translateTextmeshPro.gameObject);
	}

	private void CreateVideo(VideoClip video)
	{
		AnimatedImage animatedImage = Object.Instantiate(VideoTemplate, ContentContainer);
		animatedImage.Clip = video;
		contentInstances.Add(animatedImage.gameObject);
	}
}
