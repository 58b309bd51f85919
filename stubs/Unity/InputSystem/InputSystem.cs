// Stand-in for the Unity Input System: not the package.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    /// <summary>
    /// Host-facing: <see cref="TriggerAction"/> stands in for a device press. Also keeps the enabled
    /// actions and raises <see cref="onActionChange"/> for every phase an action goes through.
    /// </summary>
    public static class InputSystem
    {
        internal static readonly List<InputAction> s_EnabledActions = new List<InputAction>();

        static InputSystem() => EngineLoop.resetting += ResetState;

        public static event Action<object, InputActionChange> onActionChange;

        internal static void RaiseActionChange(object action, InputActionChange change) => InvokeSafely(onActionChange, action, change);

        /// <summary>Calls each listener in turn; an exception is logged and the others still run, as in Unity.</summary>
        internal static void InvokeSafely(Delegate listeners, params object[] args)
        {
            if (listeners == null)
                return;
            foreach (var listener in listeners.GetInvocationList())
            {
                try { listener.DynamicInvoke(args); }
                catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
        }

        /// <summary>
        /// Runs every enabled action named <paramref name="action"/> in map <paramref name="map"/>
        /// (case-insensitive) through started, performed (with value) and canceled, as if pressed on
        /// <paramref name="device"/> (default: the keyboard). Returns how many actions fired.
        /// </summary>
        public static int TriggerAction(string map, string action, object value, InputDevice device = null)
        {
            device ??= Keyboard.current ?? AddDevice<Keyboard>();
            var matches = Matching(map, action);
            foreach (var a in matches)
                if (a.enabled)
                    a.Trigger(value, device);
            return matches.Count;
        }

        /// <summary>
        /// Like <see cref="TriggerAction"/>, but the actions stay held (started, performed with value)
        /// until <see cref="ReleaseAction"/>. Returns how many actions were pressed.
        /// </summary>
        public static int HoldAction(string map, string action, object value, InputDevice device = null)
        {
            device ??= Keyboard.current ?? AddDevice<Keyboard>();
            var matches = Matching(map, action);
            foreach (var a in matches)
                if (a.enabled)
                    a.Press(value, device);
            return matches.Count;
        }

        /// <summary>Releases (canceled) every enabled held action with that map and action name.</summary>
        public static void ReleaseAction(string map, string action)
        {
            foreach (var a in Matching(map, action))
                if (a.enabled && (a.phase == InputActionPhase.Started || a.phase == InputActionPhase.Performed))
                    a.Release();
        }

        private static List<InputAction> Matching(string map, string action) => s_EnabledActions.Where(a =>
            string.Equals(a.actionMap?.name, map, StringComparison.OrdinalIgnoreCase) &&
            string.Equals(a.name, action, StringComparison.OrdinalIgnoreCase)).ToList();

        /// <summary>Adds a device and makes it the current one of its kind.</summary>
        public static TDevice AddDevice<TDevice>() where TDevice : InputDevice, new()
        {
            var device = new TDevice();
            device.MakeCurrent();
            return device;
        }

        /// <summary>The engine's reset: no enabled actions and no listeners.</summary>
        private static void ResetState()
        {
            foreach (var a in s_EnabledActions.ToList())
                a.Disable();
            onActionChange = null;
        }
    }

    public abstract class InputControl
    {
        public InputDevice device { get; internal set; }
    }

    public abstract class InputControl<TValue> : InputControl where TValue : struct
    {
        /// <summary>Nothing moves a control here, so it reads its resting value.</summary>
        public TValue ReadValue() => default;
    }

    public class Vector2Control : InputControl<Vector2> { }

    public class StickControl : Vector2Control { }

    /// <summary>A device is also the control that actions report when pressed on it.</summary>
    public abstract class InputDevice : InputControl
    {
        protected InputDevice() { device = this; }

        public abstract void MakeCurrent();
    }

    public class Gamepad : InputDevice
    {
        public static Gamepad current { get; private set; }

        static Gamepad() => EngineLoop.resetting += () => current = null;

        public StickControl leftStick { get; }

        public Gamepad()
        {
            leftStick = new StickControl { device = this };
        }

        public override void MakeCurrent() => current = this;
    }

    public class Keyboard : InputDevice
    {
        public static Keyboard current { get; private set; }

        static Keyboard() => EngineLoop.resetting += () => current = null;

        public override void MakeCurrent() => current = this;
    }
}

namespace UnityEngine.InputSystem.UI
{
    /// <summary>The UI input module a scene puts beside its EventSystem.</summary>
    public class InputSystemUIInputModule : EventSystems.UIBehaviour { }
}
