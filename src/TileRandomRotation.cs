/*
 * Tile effect that orients the tile's visual: edge tiles get a fixed angle for their edge
 * direction, and other tiles get a seed-based turn.
 */
using System.Collections.Generic;

using UnityEngine;

public class TileRandomRotation : MonoBehaviour, ITileEffect
{
    readonly private Dictionary<int, float> edgeDirectionToAngleMapping =
        new Dictionary<int, float>()
        {
            { 0, 0 },
            { 1, -90 },
            { 2, 180 },
            { 3, 90 },
        };

    public void Init(Tile tile)
    {
        if (tile.EdgeDirection == -1)
        {
            // The product of the two seeds modulo 13 lies between -12 and 12, and any multiple of
            // 90 degrees keeps the visual on a quarter turn.
            var quarterTurns = (tile.Seed * Planet.Current.Seed) % 13;
            gameObject.transform.Rotate(Vector3.forward, quarterTurns * 90, Space.Self);
        }
        else
        {
            // Only directions 0 to 3 are mapped; any other value besides -1 throws
            // KeyNotFoundException.
            gameObject.transform.localRotation =
                Quaternion.Euler(-90f, 0, edgeDirectionToAngleMapping[tile.EdgeDirection]);
        }
    }

    public int Priority() => -5;

    public void OnBuildingPlaced()
    {
    }
}
