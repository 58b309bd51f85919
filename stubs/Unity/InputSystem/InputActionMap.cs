// Stand-in for the Unity Input System: not the package.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    /// <summary>A named set of actions, enabled and disabled together.</summary>
    public sealed class InputActionMap
    {
        private readonly List<InputAction> m_Actions = new List<InputAction>();

        public InputActionMap(string name = null) { this.name = name; }

        public string name { get; }
        public IReadOnlyList<InputAction> actions => m_Actions;

        public InputAction AddAction(string name, InputActionType type = InputActionType.Value, string binding = null)
        {
            var action = new InputAction(name, type, binding) { actionMap = this };
            m_Actions.Add(action);
            return action;
        }

        public InputAction FindAction(string actionNameOrId) =>
            m_Actions.FirstOrDefault(a => string.Equals(a.name, actionNameOrId, StringComparison.OrdinalIgnoreCase));

        public void Enable() => m_Actions.ForEach(a => a.Enable());
        public void Disable() => m_Actions.ForEach(a => a.Disable());
        public override string ToString() => name;
    }

    /// <summary>A set of action maps; actions are found as "Map/Action".</summary>
    public class InputActionAsset : ScriptableObject
    {
        private readonly List<InputActionMap> m_ActionMaps = new List<InputActionMap>();

        public IReadOnlyList<InputActionMap> actionMaps => m_ActionMaps;

        public InputActionMap AddActionMap(InputActionMap map)
        {
            m_ActionMaps.Add(map);
            return map;
        }

        public InputActionMap FindActionMap(string nameOrId) =>
            m_ActionMaps.FirstOrDefault(m => string.Equals(m.name, nameOrId, StringComparison.OrdinalIgnoreCase));

        public InputAction FindAction(string mapAndAction)
        {
            // Unity's asset also accepts a plain action name or an ID and searches every map for
            // it; here a name with no slash always gives null.
            int slash = mapAndAction.IndexOf('/');
            return slash >= 0 ? FindActionMap(mapAndAction.Substring(0, slash))?.FindAction(mapAndAction.Substring(slash + 1)) : null;
        }
    }
}
