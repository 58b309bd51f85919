/*
 * Is satisfied when its triggers have been satisfied one after another in order. Initialize copies
 * them into a queue and starts only the first; each check moves past satisfied heads and starts
 * the next one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SequentialGameplayTrigger : GameplayTrigger
{
    private readonly IEnumerable<GameplayTrigger> triggers;
    Queue<GameplayTrigger> TriggerQueue;

    public SequentialGameplayTrigger(params GameplayTrigger[] triggers) : this((IEnumerable<GameplayTrigger>)triggers)
    {
    }

    public SequentialGameplayTrigger(IEnumerable<GameplayTrigger> triggers) : base(null)
    {
        this.triggers = triggers;
        this.check = SequentialCheck;
    }

    public override void Initialize()
    {
        base.Initialize();
        
        // Rebuilding the queue means a second Initialize restarts the sequence from the first
        // trigger. Initialize must run before the first check.
        TriggerQueue = new Queue<GameplayTrigger>(triggers);

        if (TriggerQueue.Count == 0)
        {
            return;
        }

        TriggerQueue.Peek().Initialize();
    }

    /// <summary>
    /// Several triggers can pass in one call. For example, with a queue of A (true) and B (false),
    /// A is dequeued, B is initialized and checked, and the call returns false.
    /// </summary>
    private bool SequentialCheck()
    {
        if (TriggerQueue.Count == 0)
        {
            return true;
        }
        
        // Each head is converted to bool, so a null entry counts as satisfied.
        while (TriggerQueue.Peek())
        {
            TriggerQueue.Dequeue();
            
            if (TriggerQueue.Count == 0)
            {
                return true;
            }
            
            // The next trigger starts only when its predecessor is satisfied, and it is checked in
            // the same pass.
            TriggerQueue.Peek()?.Initialize();
        }
        
        return false;
    }
}
