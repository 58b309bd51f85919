using System;
using UnityEngine;

/// <summary>
/// A float set in the inspector either as a constant or as a shared <see cref="FloatVariable"/>
/// asset.
/// </summary>
[Serializable]
public class FloatVariableReference
{
    [SerializeField] private bool useConstant = true;
    [SerializeField] private float constantValue;
    [SerializeField] private FloatVariable variable;

    public FloatVariableReference() { }

    public FloatVariableReference(float constantValue) => this.constantValue = constantValue;

    public float Value => useConstant ? constantValue : variable.Value;

    /// <summary>
    /// The value rounded to the nearest int.
    /// </summary>
    public int ValueInt => Mathf.RoundToInt(Value);

    public static implicit operator float(FloatVariableReference reference) => reference.Value;
}
