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

	/// <summary>
	/// Adds one waterfall towards each same-config neighbour that is at least 0.05 higher than this
	/// tile.
	/// </summary>
	public void Init(Tile tile)
	{
		Vector2Int[] neighbourOffsets = NeighbourOffsets;
		foreach (Vector2Int vector2Int in neighbourOffsets)
		{
			Tile valueOrDefault = tile.Sector.Tiles.GetValueOrDefault(tile.GridPosition + vector2Int);
			if (!(valueOrDefault == null) && !(valueOrDefault.Config != tile.Config))
			{
				float num = valueOrDefault.NormalizedHeight - tile.NormalizedHeight;
				if (!(num < 0.05f))
				{
					GameObject gameObject = Object.Instantiate(WaterfallPrefab, base.transform);
					gameObject.transform.forward = new Vector3(vector2Int.x, 0f, vector2Int.y);
					// The waterfall height scales with the height difference. For example, a
					// difference of 0.3 gives a y scale of 3.
					gameObject.transform.localScale = new Vector3(1f, 10f * num, 1f);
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
