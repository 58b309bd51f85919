using System;
using UnityEngine;

/// <summary>
/// Galaxy scene rules: tells listeners when all ship parts have been collected.
/// </summary>
public class GalaxyGameplayController : MonoBehaviour
{
    public event Action OnWinConditionMet;

    /// <summary>
    /// Checked once the scene has started, after the listeners subscribed in their Awake; the
    /// collected parts only change on a planet, which reloads this scene. Loss wins over victory,
    /// as the start screen routes it.
    /// </summary>
    private void Start()
    {
        if (Galaxy.ActiveGalaxy.IsWinConditionMet && !Galaxy.ActiveGalaxy.IsLoseConditionMet)
        {
            OnWinConditionMet?.Invoke();
        }
    }
}
