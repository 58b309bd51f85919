using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Remembers the selected UI object per nesting depth, so leaving a nested level (<see cref="Pop"/>)
/// selects again what was selected one level up.
/// </summary>
public static class UISelectionStack
{
    private static readonly List<(int depth, GameObject selected)> stack = new List<(int depth, GameObject selected)>();

    /// <summary>
    /// Selects the object at the given depth, forgetting the entries at that depth and deeper.
    /// Without a depth the object goes one level deeper than the current top.
    /// </summary>
    public static void Select(GameObject selected, int depth = -1)
    {
        if (depth < 0)
        {
            depth = stack.Count > 0 ? stack[stack.Count - 1].depth + 1 : 0;
        }
        stack.RemoveAll(entry => entry.depth >= depth);
        stack.Add((depth, selected));
        if (EventSystem.current.currentSelectedGameObject != selected)
        {
            EventSystem.current.SetSelectedGameObject(selected);
        }
    }

    /// <summary>
    /// Leaves the top level and selects the entry below it; destroyed entries are skipped.
    /// </summary>
    public static void Pop()
    {
        if (stack.Count > 0)
        {
            stack.RemoveAt(stack.Count - 1);
        }
        stack.RemoveAll(entry => entry.selected == null);
        if (stack.Count > 0)
        {
            EventSystem.current.SetSelectedGameObject(stack[stack.Count - 1].selected);
        }
    }
}
