/*
 * Multiplies every tile's normalized height by factor; a factor of exactly 1 skips the loop.
 */
using UnityEngine;

public class ScaleWorldHeight : ScriptableWorldGenerationStep
{
	public float factor = 1;

	public override void ModifyWorld(WorldInGeneration world)
	{
		if (factor == 1)
			return;

		foreach(var tileInfo in world.TilesList)
		{
			tileInfo.normalizedHeight *= factor;
		}
	}
}
