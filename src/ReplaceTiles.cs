/*
 * Gives each tile whose config is listed the config that is most common among its neighbouring
 * tiles. Tiles are rewritten one by one, so a tile replaced earlier can sway the tiles replaced
 * after it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ReplaceTiles : ScriptableWorldGenerationStep
{
	public List<TileConfig> TilesToReplace;
	
	public override void ModifyWorld(WorldInGeneration world)
	{
		Vector2Int[] tilesToReplace = world.TilesList.Where(tile => TilesToReplace.Contains(tile.tileConfig))
			.Select(tile => tile.position).ToArray();
		foreach (var position in tilesToReplace)
		{
			var countPerType = new Dictionary<TileConfig, int>();
			foreach (var nbTile in WorldInGeneration.n4offsets.Select(offset => position + offset)
				         .Where(nbPos => world.PositionHasTile(nbPos))
				         .Select(pos => world[pos]))
			{
				countPerType.TryAdd(nbTile.tileConfig, 0);
				countPerType[nbTile.tileConfig]++;
			}

			// When counts tie, the type counted first wins; a tile with no neighbours leaves the
			// dictionary empty, and First then throws InvalidOperationException.
			TileConfig mostCommonType = countPerType.OrderByDescending(pair => pair.Value).First().Key;
			world[position].tileConfig = mostCommonType;
		}
	}
}
