/*
 * Mirrors PlanetaryEventLog as a panel holding one button per pending event, keyed by event ID.
 * Adding an event shows the panel when CanShowEvents allows it and creates a button that jumps to
 * that event. Removing an event destroys its button. Once no buttons remain and the current planet
 * has no rocket, the panel hides itself. Awake stores this component in the static Instance, so
 * the latest one wins.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EventLogUI : MonoBehaviour
{
    public static EventLogUI Instance;

    public bool CanShowEvents = true;

    /// <summary>
    /// Keyed by eventID; Dictionary.Add throws if the same ID arrives twice.
    /// </summary>
    readonly Dictionary<int, Button> eventButtonInstances = new Dictionary<int, Button>();

    [SerializeField] private GameObject eventsPanel;
    [SerializeField] private Button EventButtonTemplate;

    public int eventsCount => eventButtonInstances.Count;

    public void ToggleEventsPanel()
    {
        if (eventsPanel.activeSelf)
        {
            HideEventsPanel();
        }
        else
        {
            ShowEventsPanel();
        }
    }

    public void ShowEventsPanel()
    {
        // When events are disallowed, a show request also closes a panel that is already open.
        if (!CanShowEvents)
        {
            if (eventsPanel.activeSelf)
            {
                HideEventsPanel();
            }
            return;
        }

        eventsPanel.SetActive(true);
        StoryTasksUIRefresh.Instance.RefreshUI();
    }

    public void HideEventsPanel()
    {
        eventsPanel.SetActive(false);
    }

    private void TestAutoHide()
    {
        if (eventButtonInstances.Count == 0)
        {
            // Hides unless a rocket manager with a rocket is found; a null result from
            // FindRocketManagerWithRocket counts as no rocket.
            if (!Planet.Current.FindRocketManagerWithRocket()?.HasRocket ?? true)
            {
                HideEventsPanel();
            }
        }
    }

    private void Awake()
    {
        Instance = this;
    }

    private void OnEnable()
    {
        PlanetaryEventLog.OnEventAdded += OnEventAdded;
        PlanetaryEventLog.OnEventRemoved += OnEventRemoved;
        // Runs on enable as well, so the panel starts hidden when no buttons exist and no rocket
        // is present.
        TestAutoHide();
    }

    private void OnDisable()
    {
        PlanetaryEventLog.OnEventAdded -= OnEventAdded;
        PlanetaryEventLog.OnEventRemoved -= OnEventRemoved;
    }

    private void OnEventAdded(PlanetaryEventLog.PlanetaryEvent planetaryEvent)
    {
        // With CanShowEvents false the panel stays hidden, but the button is still created and
        // stored.
        ShowEventsPanel();
        var newButtonInstance = Instantiate(EventButtonTemplate, eventsPanel.transform);

        newButtonInstance.onClick.AddListener(() => {
            PlanetaryEventLog.JumpToEvent(planetaryEvent.eventID);            
        });

        // Inactive included: while events may not be shown (tutorial) the panel is hidden.
        newButtonInstance.GetComponentInChildren<TranslateTextmeshPro>(true).setText(planetaryEvent.message);
        eventButtonInstances.Add(planetaryEvent.eventID, newButtonInstance);
        StoryTasksUIRefresh.Instance.RefreshUI();
    }

    private void OnEventRemoved(PlanetaryEventLog.PlanetaryEvent planetaryEvent)
    {
        // Removals for IDs without a button, including repeated removals, are ignored.
        if (eventButtonInstances.ContainsKey(planetaryEvent.eventID) == false)
        {
            return;
        }

        Destroy(eventButtonInstances[planetaryEvent.eventID].gameObject);
        eventButtonInstances.Remove(planetaryEvent.eventID);
        TestAutoHide();
    }
}
