/*
 * Adds a waterfall to a tile for each same-config neighbour that stands clearly higher, facing
 * toward that neighbour.
 */
using System.Collections.Generic;
using UnityEngine;

public class WaterfallPlacement : MonoBehaviour, ITileEffect
{
	private static readonly Vector2Int[] NeighbourOffsets = new Vector2Int[4]
	{
		Vector2Int.up,
		Vector2Int.down,
		Vector2Int.right,
		Vector2Int.left
	};

	[SerializeField]
	private GameObject WaterfallPrefab;

	public void Init(Tile tile)
	{
		foreach (Vector2Int offset in NeighbourOffsets)
		{
			Tile neighbour = tile.Sector.Tiles.GetValueOrDefault(tile.GridPosition + offset);
			if (neighbour != null && neighbour.Config == tile.Config)
			{
				float heightDifference = neighbour.NormalizedHeight - tile.NormalizedHeight;
				// Only neighbours at least 0.05 higher count, so small steps get no waterfall.
				if (!(heightDifference < 0.05f))
				{
					GameObject waterfall = Object.Instantiate(WaterfallPrefab, base.transform);
					// Grid y maps to world z, so an up neighbour gives forward (0, 0, 1).
					waterfall.transform.forward = new Vector3(offset.x, 0f, offset.y);
					// Height scales with the step: a difference of 0.3 gives a y scale of 3.
					waterfall.transform.localScale = new Vector3(1f, 10f * heightDifference, 1f);
				}
			}
		}
	}

	public void OnBuildingPlaced()
	{
	}

	public int Priority()
	{
		return -10;
	}
}
