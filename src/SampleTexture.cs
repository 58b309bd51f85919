/*
 * Lets a greyscale texture decide which tiles are changed and what height they get. A per-run
 * random shift picks where a window of sampleWindowScale times the texture size starts. Each
 * tile's position relative to MinCorner is stretched over that window, and the pixel's grayscale
 * gives a probability or a height.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class SampleTexture : ScriptableWorldGenerationStep
{
	[SerializeField] private BlendMode heightBlendMode;
	[SerializeField] private Vector2 heightRange;
	[SerializeField] private Texture2D tileHeightTexture;
	[SerializeField] private Texture2D tileDistributionTexture;
	[SerializeField] private TileConfig overwriteTileConfig;
	[SerializeField][Range(0,1)] private float tileProbabilityMultiplier = 1;
	[SerializeField] private float sampleWindowScale;
	public override void ModifyWorld(WorldInGeneration world)
	{
		var hash = new Vector2(Random.Range(0f, 1f), Random.Range(0f, 1f));
		var worldSize = world.Size;
		foreach(var tileInfo in world.TilesList)
		{
			// Positions are shifted so that the grid runs from 0 to Size - 1 on each axis before
			// they are mapped into the window.
			float probability = sampleTileProbability(tileInfo.position - world.MinCorner, worldSize, hash);
			// Random.Range(0f, 1f) never exceeds 1, so a probability of 1 or more always passes.
			if (Random.Range(0f, 1f) > probability)
				continue;

			tileInfo.tileConfig = overwriteTileConfig ?? tileInfo.tileConfig;
				float height = sampleHeight(tileInfo.position - world.MinCorner, worldSize, hash);
			tileInfo.normalizedHeight = BlendHeight(tileInfo.normalizedHeight, height, heightBlendMode);
		}
	}

	public float sampleTileProbability(Vector2Int pos, Vector2Int dimension, Vector2 shift)
	{
		// With no texture assigned, the implicit bool conversion is false, so the sample is 1 and
		// only the multiplier remains.
		return (tileDistributionTexture 
			       ? sampleTexture(pos, dimension, shift, tileDistributionTexture) 
			       : 1)
		       * tileProbabilityMultiplier;
	}

	public float sampleHeight(Vector2Int pos, Vector2Int dimension, Vector2 shift)
	{
		float normalHeight = tileHeightTexture 
			? sampleTexture(pos, dimension, shift, tileHeightTexture) 
			: 1;
		return Mathf.Lerp(heightRange.x, heightRange.y, normalHeight);
	}
	
	private float sampleTexture(Vector2Int positionToSampleInGameSpace, Vector2Int dimensionOfGameSpace, Vector2 normalizedShift, Texture2D texture)
	{
		int textureWidth = texture.width;
		// Example: width 256, scale 0.5 and shift 0.8 give xMin = floor(0.8 * 255) = 204 and xMax
		// = 204 + 128 - 1 = 331; the last column samples 331, which wraps to 75.
		int sampleWidth = Mathf.FloorToInt(textureWidth * sampleWindowScale);
		int sampleXMin = Mathf.FloorToInt(normalizedShift.x * (textureWidth-1));
		int sampleXMax = Mathf.FloorToInt(normalizedShift.x * (textureWidth-1)) + sampleWidth - 1;
		int textureHeight = texture.height;
		int sampleHeight = Mathf.FloorToInt(textureHeight * sampleWindowScale);
		int sampleYMin = Mathf.FloorToInt(normalizedShift.y * (textureHeight-1));
		int sampleYMax = Mathf.FloorToInt(normalizedShift.y * (textureHeight-1)) + sampleHeight - 1;
		// InverseLerp clamps to 0..1, and it returns 0 when the dimension is 1 and both bounds are
		// equal.
		float normalX = Mathf.InverseLerp(0, dimensionOfGameSpace.x - 1, positionToSampleInGameSpace.x);
		float normalY = Mathf.InverseLerp(0, dimensionOfGameSpace.y - 1, positionToSampleInGameSpace.y);
		int x = Mathf.RoundToInt(Mathf.Lerp(sampleXMin, sampleXMax, normalX));
		int y = Mathf.RoundToInt(Mathf.Lerp(sampleYMin, sampleYMax, normalY));
        
		// Any x from the width on wraps back by one texture width, so the texture's own wrap mode
		// never decides the pixel. The same applies to y.
		if (x >= textureWidth)
			x -= textureWidth;
		if (x < 0)
			x += textureWidth;
		if (y >= textureHeight)
			y -= textureHeight;
		if (y < 0)
			y += textureHeight;
		
		Color sampledPixel = texture.GetPixel(x, y);
		
		return sampledPixel.grayscale;
	}
}
