/*
 * Passes every tile's normalized height through an editable curve, which is identity by default; a
 * null curve leaves heights as they are.
 */
using UnityEngine;

public class RemapWorldHeight : ScriptableWorldGenerationStep
{
	public AnimationCurve map = AnimationCurve.Linear(0,0,1,1);
	public override void ModifyWorld(WorldInGeneration world)
	{
		if (map == null) return;
		foreach(var tileInfo in world.TilesList)
		{
			tileInfo.normalizedHeight = map.Evaluate(tileInfo.normalizedHeight);
		}
	}
}
