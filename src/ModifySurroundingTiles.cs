/*
 * Expedition result that reshapes the square of tiles around the target. It can first level their
 * heights to the minimum, maximum or average of the sampled heights, or to the center tile's
 * height. It then gives each tile not on the blacklist the new config, removing any building
 * first, and refreshes visuals of the ring just outside. Every walk goes over the sector's tile
 * dictionary and skips absent or null tiles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(menuName = "expedition/results/modifySurroundingTiles")]
public class ModifySurroundingTiles : ScriptableExpeditionResult
{
    [SerializeField]
    private int radius = 1;
    [SerializeField]
    private bool modifySelf = true;
    [SerializeField]
    private ModifyHeightOperator heightOperator = ModifyHeightOperator.Keep;
    [SerializeField]
    private TileConfig config;
    [SerializeField]
    private TileConfig[] configBlacklist;

    private enum ModifyHeightOperator
    {
        Min,
        Max,
        CopyCenter,
        Average,
        Keep
    }

    public override void Apply(ExpeditionTarget target, Action OnDone)
    {
        // Heights are written before any config changes, so the blacklist test in SetTileHeights
        // sees each tile's original config.
        switch(heightOperator)
        {
            case ModifyHeightOperator.Min:
                var minHeight = GetTileHeights(target).Min();
                SetTileHeights(target, t => minHeight);
                break;
            case ModifyHeightOperator.Max:
                var maxHeight = GetTileHeights(target).Max();
                SetTileHeights(target, t => maxHeight);
                break;
            case ModifyHeightOperator.Average:
                var averageHeight = GetTileHeights(target).Average();
                SetTileHeights(target, t => averageHeight);
                break;
            case ModifyHeightOperator.CopyCenter:
                // Reads the target's own height even when modifySelf is false.
                var centerHeight = target.Tile.NormalizedHeight;
                SetTileHeights(target, t => centerHeight);
                break;
            case ModifyHeightOperator.Keep:
                break;
        }
        IterateOverAffectedTiles(target, t=>{
            // Blacklisted tiles keep both their config and any building.
            if(!configBlacklist.Contains(t.Config))
            {
                if(t.HasBuilding)
                    t.Sector.DestroyBuildingOnTile(t, false);
                t.Config = config;
            }
        });
        RefreshNeighbours(target);
        OnDone?.Invoke();
    }

    private float[] GetTileHeights(ExpeditionTarget target)
    {
        // Samples one ring wider than the tiles written: radius 1 reads up to 25 tiles of a 5x5
        // block but writes only the inner 3x3.
        return IterateOverAffectedTiles(target, t=>t.NormalizedHeight, radius+1);
    }

    private void SetTileHeights(ExpeditionTarget target, Func<Tile, float> heightFunc)
    {
        IterateOverAffectedTiles(target, t=>{
            if(!configBlacklist.Contains(t.Config))
                t.NormalizedHeight = heightFunc(t);
        });
    }

    /// <summary>
    /// Collects func's results in walk order, rows of x from -r to r with y inner.
    /// </summary>
    private T[] IterateOverAffectedTiles<T>(ExpeditionTarget target, Func<Tile, T> func, int? radiusOverwrite = null)
    {
        var results = new List<T>();
        IterateOverAffectedTiles(target, t=>results.Add(func(t)), radiusOverwrite);
        return results.ToArray();
    }

    private void IterateOverAffectedTiles(ExpeditionTarget target, Action<Tile> action, int? overwriteRadius = null)
    {

        var sector = target.Tile.Sector;
        var center = target.Tile.GridPosition;
        var r = overwriteRadius??this.radius;
        for (int x = -r; x <= r; x++)
        {
            for (int y = -r; y <= r; y++)
            {
                if(!modifySelf && x == 0 && y==0)
                    continue;
                var targetPos = center + new Vector2Int(x, y);
                // Positions missing from the dictionary are skipped, so squares at a sector's edge
                // are clipped.
                if(sector.Tiles.ContainsKey(targetPos))
                {
                    var tile = sector.Tiles[targetPos];
                    if(tile==null)
                        continue;
                    action(tile);
                }
            }
        }
    }

    private void RefreshNeighbours(ExpeditionTarget target)
    {
        var sector = target.Tile.Sector;
        var center = target.Tile.GridPosition;
        var r = this.radius+1;
        for (int x = -r; x <= r; x++)
        {
            for (int y = -r; y <= r; y++)
            {
                // Skips the modified square, leaving only the outer ring; radius 1 refreshes up to
                // the 16 tiles of a 5x5 block outside its 3x3 center.
                if(x >= -radius &&  x <= radius && y >= -radius && y <= radius)
                    continue;
                var targetPos = center + new Vector2Int(x, y);
                if(sector.Tiles.ContainsKey(targetPos))
                {
                    var tile = sector.Tiles[targetPos];
                    if(tile==null)
                        continue;
                    tile.RefreshTileVisual();
                }
            }
        }
    }
}
