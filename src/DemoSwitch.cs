using UnityEngine;

/// <summary>
/// Provides a rapid access switch for the demo mode.
/// </summary>
public static class DemoSwitch
{
    /// <summary>
    /// Fixed to false, so every read of this returns false.
    /// </summary>
    public static bool IsDemo => false;
}
