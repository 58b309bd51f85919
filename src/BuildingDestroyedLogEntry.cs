using static System.FormattableString;

/// <summary>
/// A building was destroyed: its type, sector and tile. A building that was never placed logs
/// sector -1 and no tile.
/// </summary>
public class BuildingDestroyedLogEntry : LogEntry
{
    private readonly string building;
    private readonly int sector;
    private readonly UnityEngine.Vector2Int? position;

    private BuildingDestroyedLogEntry(string building, int sector, UnityEngine.Vector2Int? position)
    {
        this.building = building;
        this.sector = sector;
        this.position = position;
    }

    public static BuildingDestroyedLogEntry FromBuilding(AbstractBuilding building) =>
        new BuildingDestroyedLogEntry(
            building.GetType().Name,
            building.Sector != null ? building.Sector.Index : -1,
            building.OccupiedTile != null ? building.Position : null);

    public override string ToString() => Invariant($"BuildingDestroyed building={building} sector={sector} x={position?.x} y={position?.y}");
}
