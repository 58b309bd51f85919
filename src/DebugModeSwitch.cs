/*
 * Exposes a global debug flag, fixed to false, without any instance.
 */
using UnityEngine;

public static class DebugModeSwitch
{
    public static bool IsDebugMode => false;
}
