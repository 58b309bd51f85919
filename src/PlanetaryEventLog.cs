/*
 * Keeps a global, ID-ordered log of pending planetary events, reached through static methods on
 * the latest instance. Enqueue adds an event and fires OnEventAdded. Remove takes it out and fires
 * OnEventRemoved. Removal happens when Update finds isDone true, after running finishedCallback
 * first, or when JumpToEvent focuses the camera on the event's tile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlanetaryEventLog : MonoBehaviour
{
    public struct PlanetaryEvent
    {
        /// <summary>
        /// The counter is shared by all events, so IDs rise in creation order and the
        /// SortedDictionary's first key is the oldest event.
        /// </summary>
        private static int NextEventID = 0;

        public Tile focusLocation;
        public string message;
        public int eventID;
        public Func<bool> isDone;
        public Action finishedCallback;

        /// <summary>
        /// Chains to the other constructor, then replaces its null isDone with a timer; e.g. raised
        /// at time 100 with the default 15, the event is done once Time.time passes 115.
        /// </summary>
        public PlanetaryEvent(string message, Tile focusLocation, float relevanceDuration = 15) : this(message, focusLocation, null)
        {
            var raiseTime = Time.time;
            this.isDone = () => Time.time - raiseTime > relevanceDuration;
        }

        public PlanetaryEvent(string message, Tile focusLocation, Func<bool> isDone)
        {
            this.message = message;
            this.focusLocation = focusLocation;
            this.eventID = NextEventID++;
            this.isDone = isDone;
            finishedCallback = null;
        }
    }

    public static Action<PlanetaryEvent> OnEventAdded;
    public static Action<PlanetaryEvent> OnEventRemoved;

    public readonly SortedDictionary<int, PlanetaryEvent> Events = new SortedDictionary<int, PlanetaryEvent>();

    static PlanetaryEventLog Instance;

    private void Awake()
    {
        Instance = this;
    }

    public static PlanetaryEvent Enqueue(PlanetaryEvent e)
    {
        Instance.Events.Add(e.eventID, e);
        // Invoked directly, so OnEventAdded needs at least one subscriber at this point.
        OnEventAdded(e);
        return e;
    }

    public static PlanetaryEvent Enqueue(string message, Tile focusTile)
    {
        var newEvent = new PlanetaryEvent(message, focusTile);
        Instance.Events.Add(newEvent.eventID, newEvent);
        OnEventAdded(newEvent);
        return newEvent;
    }

    public static void Remove(PlanetaryEvent planetEvent)
    {
        if (Instance.Events.ContainsKey(planetEvent.eventID) == false)
        {
            return;
        }

        Instance.Events.Remove(planetEvent.eventID);
        OnEventRemoved(planetEvent);
    }

    void Update()
    {
        if (Events.Count == 0)
        {
            return;
        }

        // Iterates a copy because Remove changes Events during the loop.
        var eventList = new Queue<PlanetaryEvent>(Events.Values);
        foreach (var planetEvent in eventList)
        {
            if (planetEvent.isDone())
            {
                planetEvent.finishedCallback?.Invoke();
                Debug.Log("Planet event: " + planetEvent.finishedCallback?.ToString());
                Remove(planetEvent);
            }
        }
    }

    public static void JumpToEvent(int eventID = -1)
    {
       if (Instance?.Events.Count == 0) 
        {
            return;
        }
        // Negative IDs, including the default -1, select the oldest event.
        if (eventID < 0)
        {
            eventID = Instance.Events.Keys.First();
        }
        else if (Instance.Events.ContainsKey(eventID) == false)
        {
            return;
        }

        var planetEvent = Instance.Events[eventID];
        // Focusing an event also consumes it; the -1f second argument is passed to
        // FocusTileCommand unchanged.
        GlobalEvents.FocusTileCommand(planetEvent.focusLocation, -1f);
        Remove(planetEvent);
    }
}
