/*
 * Holds a world being generated as a dictionary from grid position to TileInfo, which pipeline
 * steps edit before Instantiate turns each entry into a Tile object. Bounds and edge tiles are
 * cached lazily and go stale if Tiles changes without a call to InvalidateCaches. Instantiate
 * classifies each tile by trying four neighbourhood masks in a fixed order. FlatWorld fills a
 * centred rectangle, and IslandWorld forwards to IslandWorldGenerator; both pass on a Context of
 * sector and planet IDs, resources and a ship piece flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Random = UnityEngine.Random;
using UnityEngine;

/// <summary>
/// Convenience Class that helps during the generation of a world through the generation pipeline.
/// </summary>
public class WorldInGeneration
{
    /// <summary>
    /// Holds one tile's config, normalized height and position, with a back reference to its world
    /// so that neighbours can be looked up.
    /// </summary>
    public class TileInfo
    {
        private static readonly Vector2Int[] NeighbourOffsets = new[]
        {
            Vector2Int.up,
            Vector2Int.right,
            Vector2Int.down,
            Vector2Int.left,
        };
        
        public TileConfig tileConfig;
        public float normalizedHeight;
        public Vector2Int position;
        private WorldInGeneration world;

        /// <summary>
        /// Recomputed on each access from the present tiles among the four orthogonal positions, so
        /// it has 0 to 4 entries. Missing positions drop out through the indexer's null.
        /// </summary>
        public TileInfo[] Neighbours =>
            NeighbourOffsets.Select(offset => world[position + offset]).Where(tile => tile is not null).ToArray();

        public TileInfo(TileConfig tileConfig, float height, Vector2Int position, WorldInGeneration world)
        {
            this.tileConfig = tileConfig;
            this.normalizedHeight = height;
            this.position = position;
            this.world = world;
        }
    }
    
    public readonly Context context;

    /// <summary>
    /// A default Context, as in the constructor's default argument, has zero IDs, false and a null
    /// Resources dictionary.
    /// </summary>
    public struct Context
    {
        public int PlanetID;
        public int SectorID;
        public bool ShipPieceRetrieved;
        public Dictionary<Resource, int> Resources;
    }

    public Dictionary<Vector2Int, TileInfo> Tiles { get; set; } = new Dictionary<Vector2Int, TileInfo>();
    /// <summary>
    /// Returns null rather than throwing for a position without a tile, which Neighbours and
    /// PositionHasEdgeTile rely on.
    /// </summary>
    public TileInfo this[Vector2Int key] => Tiles.ContainsKey(key) ? Tiles[key] : null;
    public TileInfo this[int x, int y] => this[new Vector2Int(x, y)];
    /// <summary>
    /// Builds a new list on every access, so callers that read it in a loop copy the values each
    /// time.
    /// </summary>
    public IReadOnlyList<TileInfo> TilesList => Tiles.Values.ToList();
    public int Area => Tiles.Count;

    public WorldInGeneration(Context context = new Context())
    {
        this.context = context;
    }

    public Vector2Int? cached_MinCorner;
    public Vector2Int? cached_MaxCorner;

    public Vector2Int MinCorner
    {
        get
        {
            if (cached_MinCorner == null)
            {
                CalcCorners();
            }

            return cached_MinCorner.Value;
        }
    }

    public Vector2Int MaxCorner
    {
        get
        {
            if (cached_MaxCorner == null)
            {
                CalcCorners();
            }

            return cached_MaxCorner.Value;
        }
    }
    
    /// <summary>
    /// Difference of inclusive corners, so tiles from -2 to 2 give a size of 4, one less than the
    /// tile count per axis.
    /// </summary>
    public Vector2Int Size => MaxCorner - MinCorner;

    private void CalcCorners()
    {
        // With no tiles the loop never runs, and the corners stay at int.MaxValue and
        // int.MinValue.
        var minCorner = new Vector2Int(int.MaxValue, int.MaxValue);
        var maxCorner = new Vector2Int(int.MinValue, int.MinValue);
        foreach (var position in Tiles.Keys)
        {
            minCorner = new Vector2Int(Mathf.Min(minCorner.x, position.x), Mathf.Min(minCorner.y, position.y));
            maxCorner = new Vector2Int(Mathf.Max(maxCorner.x, position.x), Mathf.Max(maxCorner.y, position.y));
        }

        cached_MinCorner = minCorner;
        cached_MaxCorner = maxCorner;
    }

    public bool PositionHasTile(Vector2Int position)
    {
        return Tiles.ContainsKey(position);
    }

    public bool PositionHasEdgeTile(Vector2Int position)
    {
        // A missing position falls back to 5, so it never counts as an edge; a tile with fewer
        // than 4 orthogonal neighbours does.
        return (this[position]?.Neighbours?.Length ?? 5) < 4;
    }

    private Vector2Int[] cached_EdgeTiles;

    /// <summary>
    /// Uses the same fewer-than-4 rule as PositionHasEdgeTile, computed on first access and kept
    /// until InvalidateCaches.
    /// </summary>
    public Vector2Int[] EdgeTiles =>
        cached_EdgeTiles ??= Tiles.Values.Where(tile => tile.Neighbours.Length < 4).Select(t => t.position).ToArray();

    /// <summary>
    /// Call after adding or removing tiles; the cached corners and edge list are not updated on
    /// their own.
    /// </summary>
    public void InvalidateCaches()
    {
        cached_EdgeTiles = null;
        cached_MinCorner = null;
        cached_MaxCorner = null;
    }

    private readonly TileMask EdgeTileMask = new TileMask(new TileMask.TileMaskEntryType[9]
    {
        // by convention we start at the top left and go clockwise in rows of 3s. The center is the current tile
        TileMask.TileMaskEntryType.optional, TileMask.TileMaskEntryType.empty, TileMask.TileMaskEntryType.optional,
        TileMask.TileMaskEntryType.mandatory, TileMask.TileMaskEntryType.mandatory, TileMask.TileMaskEntryType.mandatory,
        TileMask.TileMaskEntryType.optional, TileMask.TileMaskEntryType.mandatory, TileMask.TileMaskEntryType.optional
    });

    private readonly TileMask BalconyTileMask = new TileMask(new TileMask.TileMaskEntryType[9]
    {
        // by convention we start at the top left and go clockwise in rows of 3s. The center is the current tile
        TileMask.TileMaskEntryType.empty, TileMask.TileMaskEntryType.empty, TileMask.TileMaskEntryType.empty,
        TileMask.TileMaskEntryType.empty, TileMask.TileMaskEntryType.mandatory, TileMask.TileMaskEntryType.empty,
        TileMask.TileMaskEntryType.optional, TileMask.TileMaskEntryType.mandatory, TileMask.TileMaskEntryType.optional
    });

    private readonly TileMask CornerLeftMask = new TileMask(new TileMask.TileMaskEntryType[9]
    {
        // by convention we start at the top left and go clockwise in rows of 3s. The center is the current tile
        TileMask.TileMaskEntryType.empty, TileMask.TileMaskEntryType.empty, TileMask.TileMaskEntryType.empty,
        TileMask.TileMaskEntryType.empty, TileMask.TileMaskEntryType.mandatory, TileMask.TileMaskEntryType.mandatory,
        TileMask.TileMaskEntryType.optional, TileMask.TileMaskEntryType.mandatory, TileMask.TileMaskEntryType.optional
    });

    private readonly TileMask CornerRightMask = new TileMask(new TileMask.TileMaskEntryType[9]
    {
        // by convention we start at the top left and go clockwise in rows of 3s. The center is the current tile
        TileMask.TileMaskEntryType.empty, TileMask.TileMaskEntryType.empty, TileMask.TileMaskEntryType.empty,
        TileMask.TileMaskEntryType.mandatory, TileMask.TileMaskEntryType.mandatory, TileMask.TileMaskEntryType.empty,
        TileMask.TileMaskEntryType.optional, TileMask.TileMaskEntryType.mandatory, TileMask.TileMaskEntryType.optional
    });

    public List<Tile> Instantiate(PlanetSector world, Transform sceneRoot, Tile tileBasePrefab)
    {
        List<Tile> tiles = new List<Tile>();
        foreach (var tileInfo in Tiles.Values)
        {
            Tile tile = UnityEngine.Object.Instantiate(tileBasePrefab, sceneRoot);
            Tile.TilePositionTypes tilePositionType = Tile.TilePositionTypes.Inner;
            // Masks are tried as Edge, Balcony, CornerLeft, then CornerRight, and the first result
            // other than -1 wins. A tile matching none stays Inner and passes maskID -1 to init.
            int maskID = EdgeTileMask.checkMasksForTile(tileInfo.position, Tiles);
            if (maskID != -1)
            {
                tilePositionType = Tile.TilePositionTypes.Edge;
            }
            else
            {
                maskID = BalconyTileMask.checkMasksForTile(tileInfo.position, Tiles);
                if (maskID != -1)
                {
                    tilePositionType = Tile.TilePositionTypes.Balcony;
                }
                else
                {
                    maskID = CornerLeftMask.checkMasksForTile(tileInfo.position, Tiles);
                    if (maskID != -1)
                    {
                        tilePositionType = Tile.TilePositionTypes.CornerLeft;
                    }
                    else
                    {
                        maskID = CornerRightMask.checkMasksForTile(tileInfo.position, Tiles);
                        if (maskID != -1)
                        {
                            tilePositionType = Tile.TilePositionTypes.CornerRight;
                        }
                    }
                }
            }

            tile.init(tileInfo.position, world, maskID, tilePositionType, tileInfo.tileConfig, tileInfo.normalizedHeight);
            tiles.Add(tile);
        }

        return tiles;
    }

    /// <summary>
    /// Helper function that creates a worldInGeneration that represents a flat world. 
    /// </summary>
    public static WorldInGeneration FlatWorld(TileConfig tileConfig, float tileHeight, int worldWidth,
        int worldHeight, Context context)
    {
        WorldInGeneration world = new WorldInGeneration(context);
        // Integer division centres the rectangle: width 5 gives x from -2 to 2, and width 4 gives
        // -2 to 1, so even sizes lean to the negative side.
        for (int x = -worldWidth / 2; x < (worldWidth + 1) / 2; x++)
        {
            for (int y = -worldHeight / 2; y < (worldHeight + 1) / 2; y++)
            {
                // Each TileInfo gets this world as its back reference, so Neighbours works on the
                // new tiles.
                world.Tiles[new Vector2Int(x, y)] = new TileInfo(tileConfig, tileHeight, new Vector2Int(x, y), world);
            }
        }

        return world;
    }

    public static WorldInGeneration IslandWorld(TileConfig tileConfig, float tileHeight, int worldWidth,
        int worldHeight, Context context)
    {
        return IslandWorldGenerator.IslandWorld(tileConfig, tileHeight, worldWidth, worldHeight, context);
    }

    /// <summary>
    /// Orthogonal offsets for other code, in up, left, down, right order, which differs from the
    /// order TileInfo uses.
    /// </summary>
    public static readonly Vector2Int[] n4offsets = new Vector2Int[]
    {
        Vector2Int.up, Vector2Int.left, Vector2Int.down, Vector2Int.right
    };
}
