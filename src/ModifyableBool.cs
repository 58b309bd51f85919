/*
 * Boolean variable whose only modifier replaces the value outright.
 */
using System;

public class ModifyableBool : ModifyableVariable<bool>
{
    public ModifyableBool(bool defaultValue) : base(defaultValue) { }

    public void Overwrite(bool newValue, ModifyableVariable.IContext context)
    {
        var ctx = context;
        int distance = 0;
        while (ctx != null)
        {
            ctx = ctx.ParentScope;
            distance++;
        }

        // Priority is minus the chain length. A context with one parent gives -2 and that parent
        // alone gives -1. Ascending order applies -2 first, so the outer scope's overwrite is the
        // one that wins.
        AddModifier(new OverwriteModifier(-distance, newValue), context);
    }

    private class OverwriteModifier : IModifier
    {
        public OverwriteModifier(int priority, bool value)
        {
            Priority = priority;
            Value = value;
        }

        public int Priority { get; set; }
        private bool Value { get; set; }

        public Func<bool, bool> Function => _ => Value;
    }
}
