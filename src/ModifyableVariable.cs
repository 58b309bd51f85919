/*
 * Value holder whose result depends on a scope. Modifiers are attached per IContext, and a read
 * for a context collects those of the context and every parent, sorts them by priority and applies
 * them to the base value. Typed subclasses supply the modifier kinds, and a context that raises
 * OnDestroyed drops its modifiers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ModifyableVariable
{
    public interface IContext
    {
        IContext ParentScope { get; }
        event System.Action OnDestroyed;
    }
}

public class ModifyableVariable<T>
{
    public interface IModifier
    {
        int Priority { get; }
        System.Func<T, T> Function { get; }
    }

    // Protected/Private Members
    protected T defaultValue;
    protected T baseValue;

    protected Dictionary<ModifyableVariable.IContext, List<ModifyableVariable<T>.IModifier>> modifiers = new();

    // Constructor
    public ModifyableVariable(T defaultValue)
    {
        baseValue = defaultValue;
        this.defaultValue = defaultValue;
    }

    // Properties
    public T BaseValue => baseValue;

    // Methods
    public void ResetBaseValue()
    {
        // Restores the constructor value; modifiers stay attached.
        baseValue = defaultValue;
    }

    public void SetBaseValue(T value)
    {
        baseValue = value;
    }

    public T GlobalValue => this[Planet.Current];

    public virtual T this[ModifyableVariable.IContext context]
    {
        get
        {
            // Recomputed on every read, and a chain with no modifiers returns baseValue unchanged.
            List<IModifier> effectiveModifiers = new();
            while (context != null)
            {
                if (modifiers.TryGetValue(context, out var scopeModifiers))
                {
                    effectiveModifiers.AddRange(scopeModifiers);
                }

                context = context.ParentScope;
            }

            T result = baseValue;
            // OrderBy is stable, so equal priorities keep collection order: the given context's
            // modifiers first, then each parent's, each list in insertion order.
            foreach (var modifier in effectiveModifiers.OrderBy(modifier => modifier.Priority))
            {
                result = modifier.Function(result);
            }

            return result;
        }
    }

    public void AddModifier(IModifier modifier, ModifyableVariable.IContext context)
    {
        if (context == null)
        {
            throw new System.NullReferenceException("Context mustn't be null, use an instance of Planet as 'global' context");
        }

        if (!modifiers.TryGetValue(context, out var scopedModifiers))
        {
            scopedModifiers = modifiers[context] = new();

            // Subscribed once per context, when its first modifier is added, so destruction
            // removes the whole list at once.
            context.OnDestroyed += () => modifiers.Remove(context);
        }

        scopedModifiers.Add(modifier);
    }

    public static implicit operator T(ModifyableVariable<T> variable) => variable.GlobalValue;
}
