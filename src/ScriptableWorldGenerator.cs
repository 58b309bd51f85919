/*
 * Asset base for world generators: Width and Length are serialized but read-only to other code,
 * and Generate returns the sector's created tiles.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class ScriptableWorldGenerator : ScriptableObject
{
    [field : SerializeField]
    public int Width { get; private set; }
    [field : SerializeField]
    public int Length { get; private set; }
    
    public abstract List<Tile> Generate(PlanetSector sector, Transform rootForTiles, Tile tileBasePrefab,  List<SectorGenerationModifier> mods);
}
