/*
 * Records a placed building as one log line: the building's runtime type name, its sector index
 * and its tile coordinates, copied at creation so later changes to the building do not alter the
 * entry.
 */
using static System.FormattableString;

/// <summary>
/// A building was placed: its type, sector and tile.
/// </summary>
public class BuildingBuiltLogEntry : LogEntry
{
    private readonly string building;
    private readonly int sector;
    private readonly UnityEngine.Vector2Int position;

    private BuildingBuiltLogEntry(string building, int sector, UnityEngine.Vector2Int position)
    {
        this.building = building;
        this.sector = sector;
        this.position = position;
    }

    public static BuildingBuiltLogEntry FromBuilding(AbstractBuilding building) =>
        new BuildingBuiltLogEntry(building.GetType().Name, building.Sector.Index, building.Position);

    /// <summary>
    /// Invariant formats the numbers with the invariant culture, so the line reads the same on
    /// every locale.
    /// </summary>
    public override string ToString() => Invariant($"BuildingBuilt building={building} sector={sector} x={position.x} y={position.y}");
}
