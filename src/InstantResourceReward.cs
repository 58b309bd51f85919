/*
 * Expedition result that grants a fixed amount of one resource: research goes to the excursion's
 * collected total, anything else to the target tile's sector, then the callback runs.
 */
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "expedition/results/InstantResourceReward")]
public class InstantResourceReward : ScriptableExpeditionResult
{
    public Resource resource;
    public int amount;


    public override void Apply(ExpeditionTarget target, Action OnDone)
    {
        if (resource == Resource.RESEARCH)
            Galaxy.CurrentExcursion.CollectedResources += amount;
        else
            target.Tile.Sector.AddResource(resource, amount);
        OnDone?.Invoke();
    }
}
