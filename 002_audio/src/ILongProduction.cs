public interface ILongProduction
{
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
