/*
 * Combines several triggers into one that is satisfied when any or all of them are. Initialize
 * starts every child at once, and each check re-evaluates the children through their bool
 * conversion.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ParallelGameplayTrigger : GameplayTrigger
{
    public enum Operation
    {
        Any,
        All
    }

    private readonly IEnumerable<GameplayTrigger> triggers;
    public Operation operation;

    /// <summary>
    /// The params array is kept as given rather than copied.
    /// </summary>
    public ParallelGameplayTrigger(Operation op, params GameplayTrigger[] triggers) : this(op, (IEnumerable<GameplayTrigger>)triggers)
    {
    }
    
    public ParallelGameplayTrigger(Operation op, IEnumerable<GameplayTrigger> triggers) : base(null)
    {
        this.operation = op;
        this.triggers = triggers;
        this.check = ParallelCheck;
    }

    public override void Initialize()
    {
        base.Initialize();
        // Every child starts immediately, unlike the sequential variant, so all can make progress
        // in parallel.
        foreach (var trigger in triggers)
        {
            trigger.Initialize();
        }
    }

    private bool ParallelCheck()
    {
        switch (operation)
        {
            case Operation.Any:
                // Stops at the first satisfied child, and with no children Any yields false. A
                // null child converts to true.
                return triggers.Any(trigger => trigger);
            case Operation.All:
                // Stops at the first unsatisfied child, and with no children All yields true.
                return triggers.All(trigger => trigger);
        }
        return true; 
    }
}
