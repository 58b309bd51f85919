/*
 * Expedition result that places its configured building on the target's tile through the sector,
 * then calls the completion callback.
 */
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "expedition/results/BuildAlienBuilding")]
public class BuildAlienBuilding : ScriptableExpeditionResult
{
    public AbstractBuilding building;

    public override void Apply(ExpeditionTarget target, Action OnDone)
    {
        target.Tile.Sector.CreateBuilding(building, target.Tile, true);
        OnDone?.Invoke();
    }
}
