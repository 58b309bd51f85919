/*
 * Works like the Perlin sampler, but folds the noise around its midpoint first. Noise near 0.5
 * becomes 0 and noise near 0 or 1 becomes 1, so the lines where the noise crosses 0.5 form
 * continuous valleys with rising ground on both sides.
 */
using UnityEngine;

public class SampleRidgeNoise : ScriptableWorldGenerationStep
{
	[SerializeField] private BlendMode heightBlendMode = BlendMode.Replace;
	[SerializeField] private Vector2 HeightRange = Vector2.right;
	[SerializeField] private AnimationCurve HeightProfile;
	[SerializeField] private float frequency = 1;
	
	public override void ModifyWorld(WorldInGeneration world)
	{
		var hash = new Vector2(UnityEngine.Random.Range(-1000f, 1000f), UnityEngine.Random.Range(-1000f, 1000f));
		foreach(var tileInfo in world.TilesList)
		{
			tileInfo.normalizedHeight = BlendHeight(
				tileInfo.normalizedHeight,
				Mathf.Lerp(HeightRange.x, HeightRange.y, sampleHeightFromNoise(tileInfo.position + hash)),
				heightBlendMode);
		}
	}
	
	private float sampleHeightFromNoise(Vector2 position)
	{
		Vector2 samplePosition = position * frequency * 0.734123f;
		// For example, a raw value of 0.3 gives |0.5 - 0.3| * 2 = 0.4.
		float noise = Mathf.Abs(0.5f - Mathf.PerlinNoise(samplePosition.x, samplePosition.y)) * 2; // Remap to be from 0 to 1
		return HeightProfile.Evaluate(noise);
	}
}
