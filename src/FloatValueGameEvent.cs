using UnityEngine;

/// <summary>
/// Asset-based event that carries a float value.
/// </summary>
[CreateAssetMenu(menuName = "base/GameEvent/FloatValueGameEvent")]
public class FloatValueGameEvent : GameEvent<float>
{
}
