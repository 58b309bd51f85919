/*
 * Snaps each tile's normalized height down to a multiple of 1/steps; with steps 4, a height of 0.6
 * becomes 0.5.
 */
using UnityEngine;

public class PosterizeWorldHeight : ScriptableWorldGenerationStep
{
	public int steps = 1;

	public override void ModifyWorld(WorldInGeneration world)
	{
		if (steps <= 1)
			return;

		foreach(var tileInfo in world.TilesList)
		{
			tileInfo.normalizedHeight = (float)Mathf.FloorToInt(tileInfo.normalizedHeight*steps) / steps;
		}
	}
}
