/*
 * Float variable with additive and multiplicative modifiers per context. Adds have priority 0 and
 * multiplies priority 1, so base 10 with Multiply(2) then Add(5) reads (10 + 5) * 2 = 30. Several
 * adds or multiplies at the same priority stack.
 */
using System;

public class ModifyableFloat : ModifyableVariable<float>
{
    public ModifyableFloat(float defaultValue) : base(defaultValue) { }

    public void Add(float amount, ModifyableVariable.IContext context)
    {
        AddModifier(new AdditiveModifier(amount), context);
    }

    public void Multiply(float amount, ModifyableVariable.IContext context)
    {
        AddModifier(new MultiplicativeModifier(amount), context);
    }

    private class AdditiveModifier : IModifier
    {
        public AdditiveModifier(float value) => Value = value;

        public int Priority => 0;
        public float Value { get; set; }

        public Func<float, float> Function => x => x + Value;
    }

    private class MultiplicativeModifier : IModifier
    {
        public MultiplicativeModifier(float value) => Value = value;

        public int Priority => 1;
        public float Value { get; set; }

        public Func<float, float> Function => x => x * Value;
    }
}
