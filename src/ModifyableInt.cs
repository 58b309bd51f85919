/*
 * Integer counterpart of the float variable, where adds run at priority 0 before multiplies at
 * priority 1. Multiply takes an int, so a value can be scaled only by whole factors. For example,
 * base 4 with Multiply(3) and Add(1) reads (4 + 1) * 3 = 15.
 */
using System;

public class ModifyableInt : ModifyableVariable<int>
{
    public ModifyableInt(int defaultValue) : base(defaultValue) { }

    public void Add(int amount, ModifyableVariable.IContext context)
    {
        AddModifier(new AdditiveModifier(amount), context);
    }

    public void Multiply(int amount, ModifyableVariable.IContext context)
    {
        AddModifier(new MultiplicativeModifier(amount), context);
    }

    private class AdditiveModifier : IModifier
    {
        public AdditiveModifier(int value) => Value = value;

        public int Priority => 0;
        public int Value { get; set; }

        public Func<int, int> Function => x => x + Value;
    }

    private class MultiplicativeModifier : IModifier
    {
        public MultiplicativeModifier(int value) => Value = value;

        public int Priority => 1;
        public int Value { get; set; }

        public Func<int, int> Function => x => x * Value;
    }
}
