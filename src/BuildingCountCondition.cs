/*
 * Counts buildings whose exact runtime type equals a given type, either across the current planet
 * or in the sector carried by the trigger data, and compares that count with a fixed number.
 * Subclasses of the type are not counted, because the match uses GetType equality.
 */
using System;
using System.Linq;

public class BuildingCountCondition : IGameplayTriggerCondition
{
    public enum CompareType
    {
        Less,
        Equal,
        MoreOrEqual,
        More
    }

    private readonly int _count;
    private readonly Type _buildingType;
    private readonly bool _onWholePlanet;
    private readonly CompareType _compareType;

    public BuildingCountCondition(int count, Type buildingType, bool onWholePlanet = true,
        CompareType compareType = CompareType.MoreOrEqual)
    {
        _count = count;
        _buildingType = buildingType;
        _onWholePlanet = onWholePlanet;
        _compareType = compareType;
    }

    public bool check(TriggerDataModelVO data)
    {
        // For the whole planet the test is at least the configured count; the compare type is used
        // only for the sector count below.
        if (_onWholePlanet)
        {
            var matchingBuildings = Planet.Current.GetBuildings().FindAll(b => b.GetType() == _buildingType);
            return matchingBuildings.Count >= _count;
        }

        var sector = data.Sector;
        if (sector == null)
        {
            return false;
        }

        var count = sector.BuildingsByTile.Values.ToList()
            .FindAll(b => b.GetType() == _buildingType).Count();

        // With _count 2 and Less, a sector holding one matching building passes and a sector
        // holding two fails.
        return _compareType switch
        {
            CompareType.Less => count < _count,
            CompareType.Equal => count == _count,
            CompareType.More => count > _count,
            CompareType.MoreOrEqual => count >= _count,
            _ => throw new Exception("Unknown compare type " + _compareType)
        };
    }
}
