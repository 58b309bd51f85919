/*
 * Turns an external event into a trigger that becomes satisfied the first time the event fires.
 * The caller's register and unregister delegates attach and detach the handler.
 */
using System;
using UnityEngine;

public class GameplayEventTrigger : GameplayTrigger
{
    private readonly Action<Action> register;
    private readonly Action<Action> unregister;
    
    public GameplayEventTrigger(Action<Action> register, Action<Action> unregister) : base(null)
    {
        this.register = register;
        this.unregister = unregister;
        // Once done is set it stays true, so this trigger remains satisfied after the event.
        check = () => done;
    }

    public override void Initialize()
    {
        register(Complete);
    }
    
    private bool done = false;
    /// <summary>
    /// Unregisters itself on the first call, so later raises of the event no longer reach this
    /// trigger.
    /// </summary>
    private void Complete() {
        done = true;
        unregister(Complete);
    }
    
    public override void Dispose()
    {
        base.Dispose();
        // Runs even if Complete already unregistered, so the handler is detached when the trigger
        // is disposed before the event fires.
        unregister(Complete);
    }
}
