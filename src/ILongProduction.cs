/// <summary>
/// Multi-tick production a sector drives; Started and Finished fire when it is registered and when
/// a run ends.
/// </summary>
public interface ILongProduction
{
    //hijacked Method to satisfy interface of SectorST. Each tick consumption is optimized over the frame
    void Tick();
    /// <summary>
    /// Default members let implementers override only what they need; priority defaults to 0 and
    /// active to true.
    /// </summary>
    public int Priority => 0;
    public bool Active => true;
    int ConsumedMaterial { get; }
    int TotalMaterialCost { get; }
    
    
    public void OnProductionStarted(PlanetSector sector) {}
    public void OnProductionFinished(PlanetSector sector) {}
    }
