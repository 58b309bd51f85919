using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Pausing, non-cancellable menu that pages through one TutorialContent. Assigning CurrentTutorial
/// resets to the first page. Every index change goes through Refresh, which updates the arrows,
/// renders the page and enables Done only when no page follows.
/// </summary>
public class TutorialPopup : AbstractMenu
{
	[SerializeField]
	private Button DoneButton;

	private TutorialContent currentTutorial;

	private int currentPageIndex;

	[SerializeField]
	private TutorialPageRenderer PageRenderer;

	public override bool PauseGameworld => true;

	public override bool CanCancel => false;

	public TutorialContent CurrentTutorial
	{
		get
		{
			return currentTutorial;
		}
		set
		{
			// Setting the field directly skips the clamping setter, so index 0 is used even for a
			// tutorial without pages.
			currentTutorial = value;
			currentPageIndex = 0;
			Refresh();
		}
	}

	[SerializeField]
	private GameObject LeftArrow;

	[SerializeField]
	private GameObject RightArrow;

	private int CurrentPageIndex
	{
		get
		{
			return currentPageIndex;
		}
		set
		{
			if (CurrentTutorial != null && CurrentTutorial.pages != null)
			{
				// Keeps the index within the pages: with three pages at index 2, TurnPage(1)
				// leaves it at 2. Without a tutorial or page list, the call does nothing and
				// nothing is refreshed.
				currentPageIndex = Mathf.Clamp(value, 0, CurrentTutorial.pages.Count - 1);
				Refresh();
			}
		}
	}

	public void TurnPage(int amount)
	{
		CurrentPageIndex += amount;
	}

	private TutorialContent.TutorialPage CurrentPage
	{
		get
		{
			if (CurrentTutorial == null)
			{
				return null;
			}
			if (CurrentTutorial.pages == null)
			{
				return null;
			}
			if (CurrentTutorial.pages.Count == 0)
			{
				return null;
			}
			return CurrentTutorial.pages[Mathf.Clamp(CurrentPageIndex, 0, CurrentTutorial.pages.Count)];
		}
	}

	public bool LeftArrowVisible => CurrentPageIndex > 0;

	public bool RightArrowVisible
	{
		get
		{
			if (CurrentTutorial != null && CurrentTutorial.pages != null)
			{
				return CurrentPageIndex < CurrentTutorial.pages.Count - 1;
			}
			return false;
		}
	}

	private void Refresh()
	{
		LeftArrow.SetActive(LeftArrowVisible);
		RightArrow.SetActive(RightArrowVisible);
		// With no page nothing is rendered, and the renderer keeps what it showed before.
		if (CurrentPage != null)
		{
			PageRenderer.SetPage(CurrentPage);
		}
		// Done is usable once no page follows: for a one-page tutorial, or one without pages, at once.
		DoneButton.interactable = !RightArrowVisible;
	}

	public override void OnOpened()
	{
		// Selects the popup's own object in the current EventSystem, so navigation input starts
		// from it.
		EventSystem.current.SetSelectedGameObject(base.gameObject);
	}

	public void Close()
	{
		ExitMenuFinished();
	}
}
