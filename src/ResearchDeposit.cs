/*
 * Tracks how much research resource a tile has left. The starting yield comes from a generator
 * seeded with the tile's seed, so the same cell gets the same yield, and Awake fills
 * RemainingResources from it.
 */
using System;

using UnityEngine;

public class ResearchDeposit : MonoBehaviour
{
    private Tile tile;

    public static int MinYield => Mathf.RoundToInt(GlobalValues.MetaResourceMinYield);

    public static int MaxYield => Mathf.RoundToInt(GlobalValues.MetaResourceMaxYield);

    /// <summary>
    /// Next excludes its upper bound, so MinYield 10 and MaxYield 20 give a value from 10 to 19.
    /// </summary>
    public static int YieldByTile(Tile tile) => new System.Random(tile.Seed).Next(MinYield, MaxYield);
    public int TileYield => YieldByTile(tile);

    public bool TileExhausted => RemainingResources <= 0;

    public float NormalizedRemainingResources => (float) RemainingResources / TileYield;

    public int RemainingResources { get; set; }


    private void Awake()
    {
        this.tile = this.GetComponentInParent<Tile>();
        RemainingResources = YieldByTile(tile);
    }
}
