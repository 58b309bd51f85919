/// <summary>
/// Multi-tick production a sector drives; Started and Finished fire when it is registered and when
/// a run ends.
/// </summary>
public interface ILongProduction
{
    public void OnProductionStarted(PlanetSector sector);
    public void OnProductionFinished(PlanetSector sector);

    //hijacked Method to satisfy interface of SectorST. Each tick consumption is optimized over the frame
    public void Tick();
}
