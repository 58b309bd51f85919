/*
 * Holds the current world generator and rebuilds the sector's tiles on request, destroying the
 * previous call's tiles before asking the generator for new ones.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Serialization;

public class TileGenerator : MonoBehaviour
{
	[SerializeReference]
	public ScriptableWorldGenerator worldGenerator;

	[FormerlySerializedAs("gameworld")]
	[SerializeField]
	private PlanetSector sector;

	[SerializeField]
	private Transform rootForTiles;

	[SerializeField]
	private Tile tilePrefab;

	private List<Tile> tiles;

	public ScriptableWorldGenerator WorldGenerator => worldGenerator;

	[NotNull]
	public List<Tile> generate(List<SectorGenerationModifier> mods)
	{
		// On the first call tiles is null, the lifted comparison is false and nothing is
		// destroyed.
		while (tiles?.Count > 0)
		{
			Object.Destroy(tiles[0].gameObject);
			tiles.RemoveAt(0);
		}
		tiles = worldGenerator.Generate(sector, rootForTiles, tilePrefab, mods);
		return tiles;
	}
}
