/*
 * A story step driven by repeated TickState calls, which move it at most one state each:
 * uninitialized, open, active, then done. A trigger is initialized when its state begins. Each
 * step waits until its trigger tests true as a bool, then runs the matching callback. Repeating
 * tasks reopen after done, cancelled or failed. Dispose releases both triggers.
 */
using System;
using UnityEngine;

public class StoryTask : IDisposable
{
    public string translationKey;
    private readonly bool repeating;

    public enum TaskState { open, active, done, cancelled, failed, uninitialized }
    public TaskState State { get; set; } = TaskState.uninitialized;

    public GameplayTrigger ActivationTrigger { get; set; }
    public GameplayTrigger CompletionTrigger { get; set; }

    /// <summary>
    /// Incremented on every completion, so a repeating task counts each cycle.
    /// </summary>
    public int CompletionCount { get; private set; }

    public event Action ActivatedCallback;
    public event Action CompletedCallback;

    public StoryTask(string TranslationKey, GameplayTrigger activationTrigger = null, GameplayTrigger completionTrigger = null, bool repeating = false, Action ActivatedCallback = null, Action CompletedCallback = null)
    {
        translationKey = TranslationKey;
        ActivationTrigger = activationTrigger;
        CompletionTrigger = completionTrigger;
        this.ActivatedCallback = ActivatedCallback;
        this.CompletedCallback = CompletedCallback;
        this.repeating = repeating;
    }

    /// <summary>
    /// A condition given as a lambda is wrapped in a plain <see cref="GameplayTrigger"/>; a missing
    /// one stays a null trigger, as in the constructor above.
    /// </summary>
    public StoryTask(string TranslationKey, GameplayTrigger.Check activationTrigger, GameplayTrigger completionTrigger, bool repeating = false, Action ActivatedCallback = null, Action CompletedCallback = null)
        : this(TranslationKey, activationTrigger is null ? null : new GameplayTrigger(activationTrigger), completionTrigger, repeating, ActivatedCallback, CompletedCallback)
    {
    }

    /// <summary>
    /// Wraps the completion check in a trigger and passes the activation check to the overload
    /// above, which wraps it too.
    /// </summary>
    public StoryTask(string TranslationKey, GameplayTrigger.Check activationTrigger = null, GameplayTrigger.Check completionTrigger = null, bool repeating = false, Action ActivatedCallback = null, Action CompletedCallback = null)
        : this(TranslationKey, activationTrigger, completionTrigger is null ? null : new GameplayTrigger(completionTrigger), repeating, ActivatedCallback, CompletedCallback)
    {
    }

    /// <summary>
    /// Returns true when the state changed. Even with both triggers already true, reaching done
    /// takes three calls.
    /// </summary>
    public bool TickState()
    {
        switch (State)
        {
            case TaskState.uninitialized:
                // The activation trigger starts here, when the task opens, and again on each
                // repeat.
                ActivationTrigger?.Initialize();
                State = TaskState.open;
                return true;
            case TaskState.done:
            case TaskState.cancelled:
            case TaskState.failed:
                if (repeating)
                {
                    State = TaskState.open;
                    ActivationTrigger?.Initialize();
                }
                return repeating;
            case TaskState.open:
                // The task stays open until the activation trigger tests true.
                if (!ActivationTrigger)
                {
                    return false;
                }
                ActivatedCallback?.Invoke();

                // The completion trigger starts only on activation, not at construction.
                CompletionTrigger?.Initialize();
                State = TaskState.active;
                return true;
            case TaskState.active:
                if (!CompletionTrigger)
                {
                    return false;
                }
                CompletedCallback?.Invoke();
                State = TaskState.done;
                CompletionCount++;
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Releases both triggers; either may be null.
    /// </summary>
    public void Dispose()
    {
        ActivationTrigger?.Dispose();
        CompletionTrigger?.Dispose();
    }
}
