/// <summary>
/// Records one excursion's target planet index, settler counts, outcome and duration. PlanetInfo is
/// rebuilt from the active galaxy on each read, and RunID 0 marks the first excursion.
/// </summary>
public class PlanetExcursion
{
    public int TargetPlanetIndex { get; set; }
    public int SettlerBudget { get; set; }
    public int ReturnedSettlers { get; set; }
    public int CollectedResources { get; set; }
    public bool PieceCollected { get; set; }
    public bool ExtractionSuccessful { get; set; }
    public float Duration { get; set; }
    public int RunID { get; set; }

    public PlanetInfo PlanetInfo => new PlanetInfo (Galaxy.ActiveGalaxy, TargetPlanetIndex);
    public bool IsFirstExcursion => RunID == 0;
}
