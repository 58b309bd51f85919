using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Place a set of tiles into positions of the world. 
/// should be executed after every tile elevation has been set up (e.g. Poster/Remaps
/// </summary>
public class PlaceTilesAt : ScriptableWorldGenerationStep
{
	public List<Vector2Int> Positions;
	public TileConfig TileConfig;
	public override void ModifyWorld(WorldInGeneration world)
	{
		// Copies the list first, so the loop runs over a snapshot of the positions. Duplicate
		// positions just assign the same config twice.
		foreach (var pos in Positions.ToArray())
		{
			world[pos].tileConfig = TileConfig;
		}
	}
}
