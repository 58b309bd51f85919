using UnityEngine;

/// <summary>
/// Asset-based event that carries a Vector2.
/// </summary>
[CreateAssetMenu(menuName = "base/GameEvent/Vector2GameEvent")]
public class Vector2GameEvent : GameEvent<Vector2>
{
}
