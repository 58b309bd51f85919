using System;
using UnityEngine;

/// <summary>
/// A change to a <see cref="FloatVariable"/>: adds the amount or multiplies by it.
/// </summary>
[Serializable]
public class FloatVariableValueModifier
{
    public enum Operation { Add, Multiply }

    [SerializeField] private Operation operation;
    [SerializeField] private float amount;

    public float Apply(float value) => operation == Operation.Add ? value + amount : value * amount;
}
