/*
 * Reveals a string in a TMP_Text one character per step through a coroutine, waiting timePerLetter
 * in scaled or unscaled time between steps. SetText stops any running reveal before it starts a
 * new one, so at most one runs per component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class AnimatedTextMeshPro : MonoBehaviour
{
	[SerializeField] private float timePerLetter = 0.04f;
	[SerializeField] private AudioSource tickSound;
	[SerializeField] private bool UseUnscaledTime;
	[field: SerializeField, TranslationKey] public string Text { get; set; }
	[SerializeField] private TMP_Text textMesh;
	[SerializeField] private bool autostart;
	
	private Coroutine animateTextRoutine;

	private void Start()
	{
		if (autostart)
		{
			SetText(Translation.Translate(Text));
		}
	}

	private void OnDestroy() {}

	/// <summary>
	/// This reruns only while a reveal is still in progress, because the finished coroutine clears
	/// its handle to null.
	/// </summary>
	public void restart()
	{
		if (animateTextRoutine != null)
		{
			SetText(Translation.Translate(Text));
		}
	}

	public void SetText(string text, string format = "{0}", Action OnFinished = null)
	{
		if (TranslationConfig.Instance != null)
		{
			textMesh.font = TranslationConfig.Instance.getFontForActiveLanguage();
		}

		if (animateTextRoutine != null)
		{
			StopCoroutine(animateTextRoutine);
		}

		animateTextRoutine = StartCoroutine(animateTextCoroutine(text, format, OnFinished));
	}

	private IEnumerator animateTextCoroutine(string text, string format, Action OnFinished = null)
	{
		int i = 0;
		textMesh.text = "";
		while (i < text.Length)
		{
			// Shows the first i characters inside the format string. For "Hi", the steps show ""
			// and then "H", and the full text appears only after the loop.
			textMesh.text = String.Format(format, text.Substring(0, i));
			i++;
			if (tickSound != null && i % UnityEngine.Random.Range(4, 6) == 0)
			{
				tickSound.Play();
			}
			
			yield return UseUnscaledTime ? new WaitForSecondsRealtime(timePerLetter) : new WaitForSeconds(timePerLetter);
		}
		textMesh.text = String.Format(format, text);
		animateTextRoutine = null;
		OnFinished?.Invoke(); 
	}
}
