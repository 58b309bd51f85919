/*
 * Turns the tile's object to face downhill among its four same-config neighbours, snapped to one
 * grid axis, with grid y mapped to world z.
 */
using System.Collections.Generic;
using UnityEngine;

public class RotateDownstream : MonoBehaviour, ITileEffect
{
	private static readonly Vector2Int[] NeighbourOffsets = new Vector2Int[4]
	{
		Vector2Int.up,
		Vector2Int.down,
		Vector2Int.right,
		Vector2Int.left
	};

	public void Init(Tile tile)
	{
		Vector2 direction = Vector2.zero;
		foreach (Vector2Int offset in NeighbourOffsets)
		{
			Tile neighbour = tile.Sector.Tiles.GetValueOrDefault(tile.GridPosition + offset);
			if (neighbour != null && neighbour.Config == tile.Config)
			{
				float heightDifference = neighbour.NormalizedHeight - tile.NormalizedHeight;
				// Only strictly lower neighbours count; equal or higher ones add nothing.
				if (!(heightDifference >= 0f))
				{
					// heightDifference is negative here, so subtracting offset*heightDifference adds the
					// offset scaled by the drop. For example, a right neighbour 0.2 lower adds (0.2, 0).
					direction -= (Vector2)offset * heightDifference;
				}
			}
		}
		// The larger component wins, so direction (0.2, 0.1) gives forward (1, 0, 0). On a tie,
		// including no lower neighbour at all, x is 0 and z takes the sign of y; Mathf.Sign(0) is
		// 1, so a flat tile faces +z.
		float x = ((Mathf.Abs(direction.x) <= Mathf.Abs(direction.y)) ? 0f : Mathf.Sign(direction.x));
		float z = ((Mathf.Abs(direction.x) > Mathf.Abs(direction.y)) ? 0f : Mathf.Sign(direction.y));
		base.transform.forward = new Vector3(x, 0f, z);
	}

	public int Priority()
	{
		return -10;
	}

	public void OnBuildingPlaced()
	{
	}
}
