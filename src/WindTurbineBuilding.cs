using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Energy building on Solid tiles that turns a worker input into energy, scaled by the tile's Wind
/// attribute through the efficiency hook. Each frame the rotor spins at rotSpeed times a
/// curve-mapped value of its normalized activity.
/// </summary>
public class WindTurbineBuilding : AbstractBuilding
{
    [SerializeField] private Transform rotor;
    [SerializeField] private float rotSpeed = 3f;
    /// <summary>
    /// Maps normalized activity to a spin multiplier, so rotor speed can follow output
    /// non-linearly.
    /// </summary>
    [SerializeField] private AnimationCurve efficiencyToRotSpeedMappingCurve;
    
    public override TileTag[] TileTagWhitelistFlags => new[] { TileTag.Solid };

    /// <summary>
    /// For example, full input (1.0) on a tile with Wind 0.6 yields 0.6, and a windless tile yields
    /// no energy.
    /// </summary>
    public override void OnCalculateEfficiency (ref float e)
    {
        // Multiply by wind factor to determine wind influence (0,1)
        e = e * OccupiedTile.GetAttributeValue(TileAttribute.Wind); 
    }
    public override IReadOnlyDictionary<Resource, int> ConstructionCosts => new Dictionary<Resource, int>
    {
        { Resource.MATERIAL, GlobalValues.WindTurbineBuildingConstructionCost}
    };

    public override IReadOnlyDictionary<Resource, int> BaseInput => new Dictionary<Resource, int>
    {
        { Resource.WORKERS, GlobalValues.WindTurbineBuildingInputWorker }
    };

    public override IReadOnlyDictionary<Resource, int> BaseOutput => new Dictionary<Resource, int>
    {
        { Resource.ENERGY, GlobalValues.WindTurbineBuildingOutputEnergy}
    };

    private void Update()
    {
        // deltaTime keeps rotation frame-rate independent; the curve's value at 0 sets how fast an
        // idle turbine still turns.
        rotor.Rotate(Vector3.forward, efficiencyToRotSpeedMappingCurve.Evaluate(NormalizedActivityValue) * rotSpeed * Time.deltaTime, Space.Self);
    }
}
