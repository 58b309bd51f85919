/*
 * Drives Unity's global time scale from a speed setting and a set of pause tokens. Each pause adds
 * a new Guid, and while any token remains the scale is 0. Otherwise the scale is 1 plus a linear
 * curve of CurrentSpeed, from 1 at speed 0 to 5 at speed 1. WorldPauseHandle holds one token, so a
 * using block pauses until it is disposed. Each change refreshes the speed UI if one exists and
 * raises the matching global event.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class WorldPauseHandle : IDisposable
{
    Guid handleID;

    public WorldPauseHandle()
    {
        WorldSpeedControl.PauseGame(out handleID);    
    }

    public void Dispose()
    {
        WorldSpeedControl.ContinueGame(handleID);
    }
}

public static class WorldSpeedControl
{
    static AnimationCurve increaseSpeedCurve = AnimationCurve.Linear(0, 0, 1, 4);
    public static float CurrentSpeed { get; private set; }

    /// <summary>
    /// While true, SetSpeedIncrease ignores every call.
    /// </summary>
    static bool locked = false;

    static HashSet<Guid> pauseHandles = new HashSet<Guid>();


    public static bool paused => pauseHandles.Count > 0;

    public static void lockToNormalSpeed()
    {
        // Resets the speed before setting the lock, because the lock would block the reset.
        SetSpeedIncrease(0);

        locked = true;
    }
    public static void unlock()
    {
        locked = false;

        SetSpeedIncrease(0);

    }

    static float timescale
    {
        get
        {
            if (pauseHandles.Count > 0)
                return 0f;

            return 1 + increaseSpeedCurve.Evaluate(CurrentSpeed);
        }
    }

    public static void IncreaseSpeedStep()
    {
        // Steps go 0, 0.33, 0.66, 0.99, then 1, giving time scales 1, 2.32, 3.64, 4.96 and 5.
        SetSpeedIncrease(Math.Min(CurrentSpeed + 0.33f, 1));
    }

    public static void DecreaseSpeedStep()
    {
        SetSpeedIncrease(Math.Max(CurrentSpeed - 0.33f, 0));
    }

    public static void SetSpeedIncrease(float speedUp)
    {
        if (locked)
            return;

        CurrentSpeed = speedUp;
        // While paused, only CurrentSpeed changes. The new speed takes effect when the last pause
        // token is removed.
        Time.timeScale = timescale;

        GlobalEvents.SpeedChanged?.Invoke(speedUp);

        if (SpeedControlsUI.Instance)
        {
            SpeedControlsUI.Instance.RefreshUI();
        }
    }

    public static void clearPauseHandles()
    {
        pauseHandles.Clear();
        // Resets the speed too, so the next ContinueGame, e.g. of a new excursion, resumes at
        // normal speed.
        CurrentSpeed = 0;
        Time.timeScale = 1f;

        if (SpeedControlsUI.Instance)
        {
            SpeedControlsUI.Instance.RefreshUI();
        }

        GlobalEvents.GameContinued?.Invoke();
    }

    public static void ContinueGame(Guid pauseHandle)
    {
        // Removing an unknown token changes nothing, but GameContinued still fires if no tokens
        // remain.
        pauseHandles.Remove(pauseHandle);
        Time.timeScale = timescale;

        if (SpeedControlsUI.Instance)
        {
            SpeedControlsUI.Instance.RefreshUI();
        }

        if (pauseHandles.Count == 0)
        {
            GlobalEvents.GameContinued?.Invoke();
        }
    }

    public static void PauseGame(out Guid pauseHandle)
    {
        pauseHandle = Guid.NewGuid();
        pauseHandles.Add(pauseHandle);
        Time.timeScale = timescale;

        if (SpeedControlsUI.Instance)
        {
            SpeedControlsUI.Instance.RefreshUI();
        }

        // GamePaused fires only for the first token, not for nested pauses.
        if (pauseHandles.Count == 1)
        {
            GlobalEvents.GamePaused?.Invoke();
        }
    }
}
