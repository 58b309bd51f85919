using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Helpers for running coroutine enumerators.
/// </summary>
public static class CoroutineUtil
{
    /// <summary>
    /// Allows running multiple IEnumerators simultaneously (in parallel)
    /// 
    /// Implementation:
    /// 
    /// // Create a list of your enumerators
    /// var yourEnumerators = new List< IEnumerator>();
    /// // Add three iterators to use
    /// yourEnumerators.Add(YourEnumeratorOne());
    /// yourEnumerators.Add(YourEnumeratorTwo());
    /// yourEnumerators.Add(YourEnumeratorThree());
    /// 
    /// // Start this method with StartCoroutine()
    /// yield return StartCoroutine(yourEnumerators.AsParallelEnumarator()); // Invoke each enumerator in parallel
    /// </summary>
    public static IEnumerator AsParallelEnumarator(this IEnumerable<IEnumerator> enumerators)
    {
        // Each pass moves every enumerator forward by one step, then waits a frame.
        while (true)
        {
            bool allDone = true;

            // Execute a step on each of the enumerators
            foreach (var enumerator in enumerators)
            {
                // An enumerator that has finished is stepped again each frame; MoveNext keeps
                // returning false.
                allDone &= !enumerator.MoveNext();
            }

            // wait for the next frame to execute the enumerators
            if (allDone) break;
            // The values the enumerators yield are ignored, so nested waits such as WaitForSeconds
            // are not honoured.
            yield return null;
        }
    }
}
