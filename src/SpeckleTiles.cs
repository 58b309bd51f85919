/*
 * Turns random tiles into the POI config, avoiding blacklisted configs and keeping placed POIs
 * more than minDistance apart.
 */
using System.Linq;
using UnityEngine;

public class SpeckleTiles : ScriptableWorldGenerationStep
{
	[SerializeField] private TileConfig POITile;
	[SerializeField] private TileConfig[] TileBlacklist;
	[SerializeField] private int OnePerX;
	[SerializeField] private int minDistance;

	public override void ModifyWorld(WorldInGeneration world)
	{
		int i = 0;
		int emergencyOut = 0;
		// Float division rounds up: 250 tiles with OnePerX 100 give 3 POIs.
		int POICount = Mathf.CeilToInt(world.Tiles.Count / Mathf.Max(1f, OnePerX));
		var placedPois = new System.Collections.Generic.HashSet<Vector2Int>(POICount);
			
		// At most 51 draws are made, successes included, so fewer POIs than POICount can be
		// placed.
		while (i < POICount && emergencyOut++ <= 50)
		{
			var tile = world.TilesList[Random.Range(0, world.TilesList.Count)];
			if (TileBlacklist.Contains(tile.tileConfig) || placedPois.Any(poiPos => Vector2.Distance(poiPos, tile.position) <= minDistance))
				continue;
				
			tile.tileConfig = POITile;
			placedPois.Add(tile.position);
			i++;
		}
	}
}
