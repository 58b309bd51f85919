/*
 * Matches a 3x3 neighbourhood pattern against the tiles present during generation. The pattern is
 * tried in four 90-degree rotations, and the result reports which rotation fits first.
 */
using System.Collections.Generic;
using UnityEngine;

public class TileMask
{
	public enum TileMaskEntryType
	{
		mandatory,
		empty,
		optional
	}

	private class MaskEntry
	{
		private readonly TileMaskEntryType type;

		private readonly Vector2Int offset;

		public TileMaskEntryType Type => type;

		public Vector2Int Offset => offset;

		public MaskEntry(TileMaskEntryType type, Vector2Int offset)
		{
			this.type = type;
			this.offset = offset;
		}
	}

	private List<List<MaskEntry>> Masks { get; set; }

	/// <summary>
	/// Cell offsets are read row by row from the top (y = 1), left to right, and index 4 is the
	/// tile itself. Entry j of the type matrix applies to baseVectors[j].
	/// </summary>
	private readonly Vector2[] baseVectors = new Vector2[9]
	{
		new Vector2(-1f, 1f),
		new Vector2(0f, 1f),
		new Vector2(1f, 1f),
		new Vector2(-1f, 0f),
		new Vector2(0f, 0f),
		new Vector2(1f, 0f),
		new Vector2(-1f, -1f),
		new Vector2(0f, -1f),
		new Vector2(1f, -1f)
	};

	/// <summary>
	/// The matrix needs at least nine entries, in the same order as baseVectors.
	/// </summary>
	public TileMask(TileMaskEntryType[] maskEntryTypeMatrix)
	{
		Masks = computeTileMasks(maskEntryTypeMatrix);
	}

	private List<List<MaskEntry>> computeTileMasks(TileMaskEntryType[] maskEntryTypeMatrix)
	{
		List<List<MaskEntry>> masks = new List<List<MaskEntry>>();
		for (int i = 0; i < 4; i++)
		{
			List<MaskEntry> mask = new List<MaskEntry>();
			for (int j = 0; j < 9; j++)
			{
				// The rotated offset is cast with (int), which truncates toward zero.
				Vector2 rotatedOffset = MathHelper.rotate(baseVectors[j], i * 90f);
				mask.Add(new MaskEntry(maskEntryTypeMatrix[j], new Vector2Int((int)rotatedOffset.x, (int)rotatedOffset.y)));
			}
			masks.Add(mask);
		}
		return masks;
	}

	/// <summary>
	/// Returns the rotation index 0 to 3 (multiples of 90 degrees) of the first mask that fits, or
	/// -1 if none does. Only the keys of tileInfos are checked, never their values.
	/// </summary>
	public int checkMasksForTile(Vector2Int position, Dictionary<Vector2Int, WorldInGeneration.TileInfo> tileInfos)
	{
		for (int i = 0; i < Masks.Count; i++)
		{
			if (checkMask(position, tileInfos, Masks[i]))
			{
				return i;
			}
		}
		return -1;
	}

	private bool checkMask(Vector2Int position, Dictionary<Vector2Int, WorldInGeneration.TileInfo> tileInfos, List<MaskEntry> mask)
	{
		foreach (MaskEntry item in mask)
		{
			// An empty cell fails if any tile exists there and a mandatory cell fails if none
			// does. Optional cells are never checked.
			if (item.Type == TileMaskEntryType.empty)
			{
				if (!tileInfos.ContainsKey(position + item.Offset))
				{
					continue;
				}
				return false;
			}
			if (item.Type == TileMaskEntryType.mandatory && !tileInfos.ContainsKey(position + item.Offset))
			{
				return false;
			}
		}
		return true;
	}
}
