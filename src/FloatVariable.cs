using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shared float asset; modifiers added at runtime apply to its value in the order they were added.
/// </summary>
[CreateAssetMenu(menuName = "base/Variables/FloatVariable")]
public class FloatVariable : ScriptableObject
{
    [SerializeField] private float value;

    private readonly List<FloatVariableValueModifier> modifiers = new List<FloatVariableValueModifier>();

    public float Value
    {
        get
        {
            float result = value;
            foreach (var modifier in modifiers)
            {
                result = modifier.Apply(result);
            }
            return result;
        }
    }

    public void addModifier(FloatVariableValueModifier modifier)
    {
        modifiers.Add(modifier);
    }
}
