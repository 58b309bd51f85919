/*
 * Blends each tile height with a linear ramp. The tile position is scaled by MinCorner and Size
 * into roughly 0..1 per axis, dotted with the normalized Direction, and lerped between
 * GradientHeightRange.x and .y. Mathf.Lerp clamps its t, so with Direction (1,1) the far corner,
 * dot near 1.41, gets the .y end.
 */
using UnityEngine;

public class HeightGradient : ScriptableWorldGenerationStep
{
    public Vector2 Direction = new Vector2(1,1);
    public Vector2 GradientHeightRange;
    public BlendMode blendMode; 
    public override void ModifyWorld(WorldInGeneration world)
    {
        foreach (var tile in world.TilesList)
        {
            float position01 = Vector2.Dot(new Vector2((float) (tile.position.x - world.MinCorner.x) / world.Size.x , (float) (tile.position.y - world.MinCorner.y) / world.Size.y), Direction.normalized);
            float newHeight = Mathf.Lerp(GradientHeightRange.x, GradientHeightRange.y, position01);

            tile.normalizedHeight = BlendHeight(tile.normalizedHeight, newHeight, blendMode);
        }
    }

}
