/*
 * Remembers which tutorials the player has seen and shows unseen ones in a popup. Seen names live
 * in a static list, loaded from a text file one per line in Awake and written back in OnDestroy.
 * Static entry points go through the registered instance to start coroutines and open the popup,
 * so an awake TutorialManager must exist before any tutorial is triggered.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour
{
	[SerializeField]
	private MenuManager MenuManager;

	[SerializeField]
	private TutorialPopup popup;

	[SerializeField]
	private List<TutorialContent> Contents;

	private static List<string> seenTutorials;

	private static TutorialManager Instance { get; set; }

	private void RegisterSingleton()
	{
		// The first instance stays registered; a later one never replaces it but still reads and
		// writes the file.
		if (Instance is null)
		{
			Instance = this;
		}
	}

	private void UnregisterSingleton()
	{
		// Clears the slot only when this object is the registered one.
		Instance = ((Instance == this) ? null : Instance);
	}

	private void Awake()
	{
		RegisterSingleton();
		ReadFile();
	}

	private void OnDestroy()
	{
		UnregisterSingleton();
		WriteFile();
	}

	private static string TUTORIALS_PATH => Application.persistentDataPath + "/User/Tutorials";

	/// <summary>
	/// A new FileInfo is built on each access, so Exists reflects the disk at that moment.
	/// </summary>
	private static FileInfo TUTORIALS_FILE => new FileInfo(TUTORIALS_PATH);

	private static void ReadFile()
	{
		EnsureTutorialFileExists();
		seenTutorials = new List<string>(File.ReadAllLines(TUTORIALS_PATH));
	}

	private static void WriteFile()
	{
		EnsureTutorialFileExists();
		File.WriteAllLines(TUTORIALS_PATH, seenTutorials);
	}

	private static void EnsureTutorialFileExists()
	{
		if (!TUTORIALS_FILE.Directory.Exists)
		{
			TUTORIALS_FILE.Directory.Create();
		}
		if (!TUTORIALS_FILE.Exists)
		{
			// Create returns an open stream; closing it frees the file for the read or write that
			// follows.
			TUTORIALS_FILE.Create().Close();
		}
	}

	private static bool IsKnown(string name)
	{
		// Case is ignored, so differently cased names count as the same tutorial.
		return seenTutorials.Any((string content) => string.Equals(content, name, StringComparison.InvariantCultureIgnoreCase));
	}

	private static void Memorize(string name)
	{
		seenTutorials.Add(name);
	}

	/// <summary>
	/// Only the in-memory list is cleared; the file gets the empty list when this component is
	/// destroyed.
	/// </summary>
	public static void ForgetAll()
	{
		seenTutorials.Clear();
	}

	/// <summary>
	/// The list in memory is untouched, so the next write brings the file back with its contents.
	/// </summary>
	public static void deleteTutorialsFile()
	{
		if (TUTORIALS_FILE.Exists)
		{
			File.Delete(TUTORIALS_PATH);
		}
	}

	/// <summary>
	/// The name is memorized at once, so a second trigger inside the wait shows nothing.
	/// </summary>
	public static void ShowIfUnknownAndMemorize(string name, float waitTime = 2.5f)
	{
		if (!IsKnown(name))
		{
			Memorize(name);
			if (waitTime != 0f)
			{
				Instance.StartCoroutine(Instance.showAndWait(name, waitTime));
			}
			else
			{
				Instance.ShowContent(name);
			}
		}
	}

	private IEnumerator showAndWait(string name, float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		Instance.ShowContent(name);
	}

	private void ShowContent(string name)
	{
		// Assets are matched by name, ignoring case, so each TutorialContent must be named after
		// its Tutorials constant. With no match the popup receives null.
		TutorialContent tutorial = Contents.FirstOrDefault((TutorialContent content) => string.Equals(content.name, name, StringComparison.InvariantCultureIgnoreCase));
		popup.CurrentTutorial = tutorial;
		MenuManager.OpenMenu(popup);
	}
}
