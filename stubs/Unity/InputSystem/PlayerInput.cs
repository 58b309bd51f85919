// Stand-in for the Unity Input System: not the package.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.InputSystem
{
    /// <summary>How PlayerInput reports actions; only InvokeUnityEvents is carried out here.</summary>
    public enum PlayerNotifications { SendMessages, BroadcastMessages, InvokeUnityEvents, InvokeCSharpEvents }

    /// <summary>
    /// Owns an action asset, keeps one action map current, and (Unity-events mode) forwards each
    /// action's started/performed/canceled to the <see cref="ActionEvent"/> named "Map/Action" while enabled.
    /// </summary>
    public class PlayerInput : MonoBehaviour
    {
        [Serializable]
        public class ActionEvent : UnityEvent<InputAction.CallbackContext>
        {
            [SerializeField] private string m_ActionName;

            public ActionEvent() { }
            public ActionEvent(string actionName) { m_ActionName = actionName; }

            public string actionName => m_ActionName;
        }

        [SerializeField] private InputActionAsset m_Actions;
        [SerializeField] private string m_DefaultActionMap;
        [SerializeField] private PlayerNotifications m_NotificationBehavior = PlayerNotifications.InvokeUnityEvents;
        [SerializeField] private List<ActionEvent> m_ActionEvents = new List<ActionEvent>();

        [NonSerialized] private InputActionMap m_CurrentActionMap;
        private readonly List<(InputAction action, Action<InputAction.CallbackContext> handler)> m_Wired =
            new List<(InputAction, Action<InputAction.CallbackContext>)>();

        /// <summary>Replacing the asset while enabled rewires the events and activates the default map.</summary>
        public InputActionAsset actions
        {
            get => m_Actions;
            set
            {
                DeactivateInput();
                Unwire();
                m_Actions = value;
                m_CurrentActionMap = null;
                if (isActiveAndEnabled)
                {
                    Wire();
                    ActivateInput();
                }
            }
        }

        public string defaultActionMap { get => m_DefaultActionMap; set => m_DefaultActionMap = value; }

        /// <summary>Set as a whole (the getter is read-only); setting it while enabled rewires.</summary>
        public IList<ActionEvent> actionEvents
        {
            get => m_ActionEvents.AsReadOnly();
            set
            {
                Unwire();
                m_ActionEvents = value != null ? new List<ActionEvent>(value) : new List<ActionEvent>();
                if (isActiveAndEnabled)
                    Wire();
            }
        }

        /// <summary>Here the default is InvokeUnityEvents (Unity's is SendMessages, not carried out here).</summary>
        public PlayerNotifications notificationBehavior
        {
            get => m_NotificationBehavior;
            set
            {
                Unwire();
                m_NotificationBehavior = value;
                if (isActiveAndEnabled)
                    Wire();
            }
        }

        /// <summary>Setting it disables every other map of the asset and enables the new one.</summary>
        public InputActionMap currentActionMap
        {
            get => m_CurrentActionMap;
            set
            {
                if (m_Actions != null)
                    foreach (var map in m_Actions.actionMaps)
                        if (map != value)
                            map.Disable();
                m_CurrentActionMap = value;
                m_CurrentActionMap?.Enable();
            }
        }

        public void SwitchCurrentActionMap(string mapNameOrId)
        {
            var map = m_Actions != null ? m_Actions.FindActionMap(mapNameOrId) : null;
            if (map == null)
                Debug.LogError($"Cannot find action map '{mapNameOrId}' in actions '{m_Actions}'");
            else
                currentActionMap = map;
        }

        /// <summary>Enables the current map, or switches to the default map when there is none yet.</summary>
        public void ActivateInput()
        {
            if (m_CurrentActionMap == null && !string.IsNullOrEmpty(m_DefaultActionMap))
                SwitchCurrentActionMap(m_DefaultActionMap);
            else
                m_CurrentActionMap?.Enable();
        }

        public void DeactivateInput()
        {
            m_CurrentActionMap?.Disable();
        }

        private void OnEnable()
        {
            Wire();
            ActivateInput();
        }

        private void OnDisable()
        {
            DeactivateInput();
            Unwire();
        }

        private void Wire()
        {
            if (m_Actions == null || m_NotificationBehavior != PlayerNotifications.InvokeUnityEvents)
                return;
            foreach (var actionEvent in m_ActionEvents)
            {
                var action = actionEvent != null && actionEvent.actionName != null ? m_Actions.FindAction(actionEvent.actionName) : null;
                if (action == null)
                    continue;
                Action<InputAction.CallbackContext> handler = actionEvent.Invoke;
                action.started += handler;
                action.performed += handler;
                action.canceled += handler;
                m_Wired.Add((action, handler));
            }
        }

        private void Unwire()
        {
            foreach (var (action, handler) in m_Wired)
            {
                action.started -= handler;
                action.performed -= handler;
                action.canceled -= handler;
            }
            m_Wired.Clear();
        }
    }
}
