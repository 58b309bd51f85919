/*
 * Keeps a list of one-argument delegates and calls them in registration order on notify. Removals
 * requested during a notify, and null entries met there, are queued by index. The queue is applied
 * after the loop, so the list never shrinks while it is being walked.
 */
using System.Collections.Generic;
using UnityEngine;

public class SingleArgumentCallback<T>
{
    public SingleArgumentCallback()
    {
        this.callbacks = new List<Callback>();
        this.callbacksToRemove = new List<int>();
    }

    public delegate void Callback(T arg0);

    private NotificationState state = NotificationState.inactive;
    private List<Callback> callbacks;
    private List<int> callbacksToRemove;

    public Callback registerCallback(Callback c)
    {
        // A delegate already in the list is not added twice; it is returned either way.
        if (callbacks.Contains(c))
        {
            return c;
        }

        callbacks.Add(c);

        return c;
    }

    public void unregisterCallback(Callback c)
    {
        if (state == NotificationState.active)
        {
            // Removal is only queued here, so a callback later in the list is still called in this
            // pass.
            int index = callbacks.IndexOf(c);
            if (index >= 0 && !callbacksToRemove.Contains(index))
            {
                callbacksToRemove.Add(index);
            }
        }
        else
        {
            callbacks.Remove(c);
        }
    }

    public void clearCallbacks()
    {
        // Indices queued for removal are dropped too, as they no longer point at any entry.
        callbacks.Clear();
        callbacksToRemove.Clear();
    }

    public void notify(T arg)
    {
        state = NotificationState.active;
        for (int i = 0; i < callbacks.Count; i++)
        {
            var c = callbacks[i];

            if (c == null)
            {
                callbacksToRemove.Add(i);
                continue;
            }

            c(arg);
        }

        if (callbacksToRemove.Count > 0)
        {
            // Removing the sorted indices from the highest down keeps the lower ones valid: for
            // example, [3, 1] becomes [1, 3], and index 3 is removed before index 1.
            callbacksToRemove.Sort();
            for (int i = callbacksToRemove.Count - 1; i >= 0; i--)
            {
                this.callbacks.RemoveAt(callbacksToRemove[i]);
            }

            this.callbacksToRemove.Clear();
        }

        state = NotificationState.inactive;
    }

    private enum NotificationState
    {
        active,
        inactive
    }
}
