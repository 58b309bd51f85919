// Stand-in for the Unity Input System: not the package.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    public interface IInputActionCollection : IEnumerable<InputAction>
    {
        InputBinding? bindingMask { get; set; }
        bool Contains(InputAction action);
        void Enable();
        void Disable();
    }

    public interface IInputActionCollection2 : IInputActionCollection
    {
        IEnumerable<InputBinding> bindings { get; }
        InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false);
    }

    /// <summary>A named set of actions, enabled and disabled together.</summary>
    public sealed class InputActionMap : IInputActionCollection2
    {
        private readonly List<InputAction> m_Actions = new List<InputAction>();

        public InputActionMap(string name = null) { this.name = name; }

        public string name { get; }
        public InputActionAsset asset { get; internal set; }
        public IReadOnlyList<InputAction> actions => m_Actions;
        public bool enabled => m_Actions.Any(a => a.enabled);
        public InputBinding? bindingMask { get; set; }
        public IEnumerable<InputBinding> bindings => m_Actions.SelectMany(a => a.bindings);

        public InputAction this[string actionNameOrId] => FindAction(actionNameOrId, true);

        public InputAction AddAction(string name, InputActionType type = InputActionType.Value, string binding = null)
        {
            var action = new InputAction(name, type, binding) { actionMap = this };
            m_Actions.Add(action);
            return action;
        }

        public InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false)
        {
            var action = m_Actions.FirstOrDefault(a => string.Equals(a.name, actionNameOrId, StringComparison.OrdinalIgnoreCase));
            if (action == null && throwIfNotFound)
                throw new ArgumentException($"No action '{actionNameOrId}' in map '{name}'");
            return action;
        }

        public bool Contains(InputAction action) => m_Actions.Contains(action);
        public void Enable() => m_Actions.ForEach(a => a.Enable());
        public void Disable() => m_Actions.ForEach(a => a.Disable());
        public IEnumerator<InputAction> GetEnumerator() => m_Actions.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public override string ToString() => name;
    }

    /// <summary>A set of action maps; actions are found as "Map/Action" or by action name alone.</summary>
    public class InputActionAsset : ScriptableObject, IInputActionCollection2
    {
        private readonly List<InputActionMap> m_ActionMaps = new List<InputActionMap>();

        public IReadOnlyList<InputActionMap> actionMaps => m_ActionMaps;
        public bool enabled => m_ActionMaps.Any(m => m.enabled);
        public InputBinding? bindingMask { get; set; }
        public IEnumerable<InputBinding> bindings => m_ActionMaps.SelectMany(m => m.bindings);

        public InputAction this[string actionNameOrId] => FindAction(actionNameOrId, true);

        public InputActionMap AddActionMap(string name) => AddActionMap(new InputActionMap(name));

        public InputActionMap AddActionMap(InputActionMap map)
        {
            map.asset = this;
            m_ActionMaps.Add(map);
            return map;
        }

        public InputActionMap FindActionMap(string nameOrId, bool throwIfNotFound = false)
        {
            var map = m_ActionMaps.FirstOrDefault(m => string.Equals(m.name, nameOrId, StringComparison.OrdinalIgnoreCase));
            if (map == null && throwIfNotFound)
                throw new ArgumentException($"No action map '{nameOrId}' in asset '{name}'");
            return map;
        }

        public InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false)
        {
            int slash = actionNameOrId.IndexOf('/');
            var action = slash >= 0
                ? FindActionMap(actionNameOrId.Substring(0, slash))?.FindAction(actionNameOrId.Substring(slash + 1))
                : m_ActionMaps.Select(m => m.FindAction(actionNameOrId)).FirstOrDefault(a => a != null);
            if (action == null && throwIfNotFound)
                throw new ArgumentException($"No action '{actionNameOrId}' in asset '{name}'");
            return action;
        }

        public bool Contains(InputAction action) => m_ActionMaps.Any(m => m.Contains(action));
        public void Enable() => m_ActionMaps.ForEach(m => m.Enable());
        public void Disable() => m_ActionMaps.ForEach(m => m.Disable());
        public IEnumerator<InputAction> GetEnumerator() => m_ActionMaps.SelectMany(m => m.actions).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
