/*
 * Peels off the outer ring of tiles amount times; an amount of 0 changes nothing.
 */
using UnityEngine;

public class ShrinkIsland : ScriptableWorldGenerationStep
{
	[SerializeField] private int amount;

	public override void ModifyWorld(WorldInGeneration world)
	{
		for(int i = 0; i < amount; i++)
		{
			foreach (var coord in world.EdgeTiles)
			{
				world.Tiles.Remove(coord);
			}
			// Clearing the caches makes the next pass find the newly exposed edge.
			world.InvalidateCaches();
		}
	}
}
