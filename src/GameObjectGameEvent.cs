using UnityEngine;

/// <summary>
/// Asset-based event that carries a GameObject.
/// </summary>
[CreateAssetMenu(menuName = "base/GameEvent/GameObjectGameEvent")]
public class GameObjectGameEvent : GameEvent<GameObject>
{
}
