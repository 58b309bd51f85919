// Stand-in for the Unity Input System: not the package.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine.InputSystem
{
    public enum InputActionType { Value, Button, PassThrough }

    public enum InputActionPhase { Disabled, Waiting, Started, Performed, Canceled }

    public enum InputActionChange { ActionEnabled, ActionDisabled, ActionStarted, ActionPerformed, ActionCanceled }

    [Serializable]
    public struct InputBinding
    {
        public string path { get; set; }
        public string effectivePath => path;
    }

    /// <summary>
    /// A named action. While enabled it takes part in <see cref="InputSystem.TriggerAction"/>, which runs
    /// it through started, performed (with the value) and canceled.
    /// </summary>
    public class InputAction
    {
        public struct CallbackContext
        {
            internal InputAction m_Action;
            internal InputActionPhase m_Phase;
            internal object m_Value;
            internal InputControl m_Control;

            public InputAction action => m_Action;
            public InputActionPhase phase => m_Phase;
            public InputControl control => m_Control;
            public bool started => m_Phase == InputActionPhase.Started;
            public bool performed => m_Phase == InputActionPhase.Performed;
            public bool canceled => m_Phase == InputActionPhase.Canceled;

            /// <summary>
            /// Unity throws when TValue does not match the control's value type; this converts any
            /// IConvertible value instead, so a button's 1f read as int gives 1.
            /// </summary>
            public TValue ReadValue<TValue>() where TValue : struct => Convert<TValue>(m_Value);
        }

        private readonly List<InputBinding> m_Bindings = new List<InputBinding>();
        private InputControl m_PressedOn;

        public InputAction(string name = null, InputActionType type = InputActionType.Value, string binding = null)
        {
            this.name = name;
            this.type = type;
            if (binding != null)
                AddBinding(binding);
        }

        public string name { get; }
        public InputActionType type { get; }
        public InputActionMap actionMap { get; internal set; }
        public bool enabled { get; private set; }
        public InputActionPhase phase { get; private set; } = InputActionPhase.Disabled;
        public IReadOnlyList<InputBinding> bindings => m_Bindings;
        /// <summary>
        /// Here bindingMask is only stored and nothing reads it, whereas in Unity it limits which
        /// bindings the action uses.
        /// </summary>
        public InputBinding? bindingMask { get; set; }

        public event Action<CallbackContext> started;
        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        public void AddBinding(string path) => m_Bindings.Add(new InputBinding { path = path });

        public void Enable()
        {
            if (enabled)
                return;
            enabled = true;
            phase = InputActionPhase.Waiting;
            InputSystem.s_EnabledActions.Add(this);
        }

        /// <summary>
        /// Unlike Unity, disabling an action in the middle of a press raises no canceled callback
        /// here; the phase just drops to Disabled.
        /// </summary>
        public void Disable()
        {
            if (!enabled)
                return;
            enabled = false;
            phase = InputActionPhase.Disabled;
            InputSystem.s_EnabledActions.Remove(this);
        }

        public override string ToString() => actionMap != null ? actionMap.name + "/" + name : name;

        /// <summary>Started, performed with the value (1 for a button given none), then canceled with no value.</summary>
        internal void Trigger(object value, InputControl control)
        {
            Press(value, control);
            Release();
        }

        /// <summary>Started, then performed with the value (1 for a button given none); held until <see cref="Release"/>.</summary>
        internal void Press(object value, InputControl control)
        {
            if (value == null && type == InputActionType.Button)
                value = 1f;
            m_PressedOn = control;
            // Started is raised even when the action is disabled, where Unity would raise nothing;
            // only performed checks enabled.
            Raise(started, InputActionPhase.Started, InputActionChange.ActionStarted, control, value);
            if (enabled)
                Raise(performed, InputActionPhase.Performed, InputActionChange.ActionPerformed, control, value);
        }

        /// <summary>Canceled with no value, on the control it was pressed on.</summary>
        internal void Release()
        {
            Raise(canceled, InputActionPhase.Canceled, InputActionChange.ActionCanceled, m_PressedOn, null);
            if (enabled)
                phase = InputActionPhase.Waiting;
        }

        private void Raise(Action<CallbackContext> handlers, InputActionPhase newPhase, InputActionChange change, InputControl control, object value)
        {
            phase = newPhase;
            InputSystem.InvokeSafely(handlers, new CallbackContext { m_Action = this, m_Phase = newPhase, m_Value = value, m_Control = control });
            InputSystem.RaiseActionChange(this, change);
        }

        internal static TValue Convert<TValue>(object value) where TValue : struct
        {
            if (value == null)
                return default;
            if (value is TValue typed)
                return typed;
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(typeof(TValue)))
                return (TValue)System.Convert.ChangeType(value, typeof(TValue), CultureInfo.InvariantCulture);
            throw new InvalidOperationException($"Cannot read value of type {typeof(TValue).Name} from {value.GetType().Name}");
        }
    }
}
