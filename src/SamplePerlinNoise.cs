/*
 * Blends a Perlin noise height into every tile. A single random offset per run, in -1000..1000 on
 * each axis, shifts all samples together, so each run reads a different noise region. The sample
 * is shaped by HeightProfile, placed in HeightRange, and then combined with the current height by
 * heightBlendMode.
 */
using UnityEngine;

public class SamplePerlinNoise : ScriptableWorldGenerationStep
{
	[SerializeField] private BlendMode heightBlendMode = BlendMode.Replace;
	/// <summary>
	/// Lerp reads x as the value at 0 and y as the value at 1, so the default (1, 0) turns a
	/// profile value of 0.25 into a height of 0.75.
	/// </summary>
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
		float noise = Mathf.PerlinNoise(samplePosition.x, samplePosition.y);
		return HeightProfile.Evaluate(noise);
	}
}
