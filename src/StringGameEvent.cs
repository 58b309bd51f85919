using UnityEngine;

/// <summary>
/// Asset-based event that carries a string.
/// </summary>
[CreateAssetMenu(menuName = "base/GameEvent/StringGameEvent")]
public class StringGameEvent : GameEvent<string>
{
}
