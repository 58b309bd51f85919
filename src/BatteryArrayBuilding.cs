/*
 * Battery building for solid tiles costing 5 material, holding energy up to a fixed capacity of 20
 * in an amount set from outside.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BatteryArrayBuilding : AbstractBuilding
{
    public override TileTag[] TileTagWhitelistFlags => new[] { TileTag.Solid };
    public Resource ResourceType => Resource.ENERGY;
    public float CurrentAmount { get; set; }
    public float Capacity => 20;

    public override IReadOnlyDictionary<Resource, int> ConstructionCosts =>
        new Dictionary<Resource, int>()
        {
            { Resource.MATERIAL, 5 },
        };
}
