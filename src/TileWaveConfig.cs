/*
 * Asset describing a ripple. wave starts a TileWave on every tile in a square around the given
 * tile, and on any building standing there, with strength and delay read from curves over
 * normalized distance.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "game/tilewaveconfig")]
public class TileWaveConfig : ScriptableObject
{
	[SerializeField]
	private float duration;

	[SerializeField]
	private AnimationCurve yCurve;

	[SerializeField]
	private int range;

	[SerializeField]
	private AnimationCurve rangeMultiplierCurve;

	[SerializeField]
	private AnimationCurve animationDistanceTimingShift;

	public void wave(Tile tile)
	{
		// The corner distance, range·√2, is the largest offset length in the square; range 2 gives
		// about 2.83.
		float cornerDistance = new Vector2(range, range).magnitude;
		// Covers (2·range+1)² cells, including the centre tile at distance 0; cells without a tile
		// are skipped.
		for (int i = -range; i <= range; i++)
		{
			for (int j = -range; j <= range; j++)
			{
				Tile neighbour = tile.Sector.GetTileOrDefault(new Vector2Int(tile.GridPosition.x + i, tile.GridPosition.y + j));
				if (neighbour != null)
				{
					float normalizedDistance = MathHelper.mapValue(0f, cornerDistance, new Vector2(i, j).magnitude, 0f, 1f);
					// Strength varies by ±20% and delay by ±10% per tile.
					float waveStrength = rangeMultiplierCurve.Evaluate(normalizedDistance) * Random.Range(0.8f, 1.2f);
					float waveDelay = animationDistanceTimingShift.Evaluate(normalizedDistance) * Random.Range(0.9f, 1.1f);
					TileWave.createFor(neighbour.gameObject, waveStrength, duration, yCurve, waveDelay);
					if (neighbour.HasBuilding)
					{
						// The building gets the same strength and delay as its tile, so both move
						// together.
						TileWave.createFor(tile.Sector.GetBuilding(neighbour).gameObject, waveStrength, duration, yCurve, waveDelay);
					}
				}
			}
		}
	}
}
