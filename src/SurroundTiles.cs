/*
 * Around every tile with the surround config, may replace each tile in the square of radius
 * maxTileDistance with tileToUse. The chance comes from distanceProbabilityCurve, evaluated at the
 * tile's distance scaled against the corner distance. Replacements take effect during the loop, so
 * a tile near two centres gets two chances.
 */
using System.Linq;
using UnityEngine;

public class SurroundTiles : ScriptableWorldGenerationStep
{
    [SerializeField] private TileConfig tileToSurround;
    [SerializeField] public TileConfig[] tileBlacklist;
    [SerializeField] private TileConfig tileToUse;
    [SerializeField] private int maxTileDistance = 1;
    [SerializeField] private AnimationCurve distanceProbabilityCurve;
	public override void ModifyWorld(WorldInGeneration world)
	{
		// This is the corner offset's distance: a radius of 2 gives about 2.83.
		float maxDistance = new Vector2(maxTileDistance, maxTileDistance).magnitude;
        foreach (var sampleTile in world.TilesList)
        {
            if (sampleTile.tileConfig == tileToSurround)
            {
                for(int offsetX = -maxTileDistance; offsetX <= maxTileDistance; offsetX++)
                    for (int offsetY = -maxTileDistance; offsetY <= maxTileDistance; offsetY++)
                    {
                        if (offsetX == 0 && offsetY == 0)
                            continue;
                        Vector2Int nbPos = new Vector2Int(sampleTile.position.x + offsetX, sampleTile.position.y + offsetY);
                        if (world.PositionHasTile(nbPos))
                        {
                            var tile = world[nbPos.x, nbPos.y];
                            // Blacklisted configs are never overwritten, which includes the centre
                            // config unless it is listed.
                            if (tileBlacklist.Contains(tile.tileConfig))
                                continue;
                            
                            float distance = new Vector2(offsetX, offsetY).magnitude;
                            float mappedDistance = MathHelper.mapValue(0,maxDistance, distance, 0,1);
                            // A curve value of 0 or less never replaces, and a value above 1
                            // always does.
                            if (Random.Range(0, 1f) < distanceProbabilityCurve.Evaluate(mappedDistance))
                                tile.tileConfig = tileToUse;
                        }
                    }
            }   
        }
	}
}
