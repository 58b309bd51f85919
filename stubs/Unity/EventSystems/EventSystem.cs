// Stand-in for the Unity engine: not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Keeps the selected UI object. The first enabled EventSystem is <see cref="current"/>; selecting
    /// sends OnDeselect to the old object's handlers and OnSelect to the new one's.
    /// </summary>
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> s_Systems = new List<EventSystem>();

        [NonSerialized] private GameObject m_CurrentSelected;

        public static EventSystem current => s_Systems.Count > 0 ? s_Systems[0] : null;

        public GameObject currentSelectedGameObject => m_CurrentSelected;

        public bool alreadySelecting { get; private set; }

        protected override void OnEnable() => s_Systems.Add(this);

        protected override void OnDisable() => s_Systems.Remove(this);

        public void SetSelectedGameObject(GameObject selected) => SetSelectedGameObject(selected, new BaseEventData(this));

        public void SetSelectedGameObject(GameObject selected, BaseEventData eventData)
        {
            if (alreadySelecting)
            {
                Debug.LogError("Attempting to select " + (selected != null ? selected.name : "null") + " while already selecting an object.");
                return;
            }
            if (selected == m_CurrentSelected)
                return;
            alreadySelecting = true;
            Execute<IDeselectHandler>(m_CurrentSelected, h => h.OnDeselect(eventData));
            m_CurrentSelected = selected;
            Execute<ISelectHandler>(m_CurrentSelected, h => h.OnSelect(eventData));
            alreadySelecting = false;
        }

        /// <summary>
        /// Calls the handler on every enabled component of an active object that implements it; an
        /// exception in one handler is logged and does not stop the others.
        /// </summary>
        internal static void Execute<T>(GameObject target, Action<T> call) where T : IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy)
                return;
            foreach (var component in target.GetComponents<Component>())
            {
                if (!(component is T handler) || (component is Behaviour b && !b.isActiveAndEnabled))
                    continue;
                try { call(handler); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
