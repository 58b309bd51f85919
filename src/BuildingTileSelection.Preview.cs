using System.Linq;
using UnityEngine;

public partial class BuildingTileSelection
{
    /// <summary>
    /// Follows the hovered tile with the preview, the outline of the tiles the building would share
    /// its output with, and the building's input and output. A null tile hides all three.
    /// </summary>
    private void MoveBuildPreview(Tile tile)
    {
        productionUI.gameObject.SetActive(tile);
        if (buildPreviewPrefabInstance)
        {
            buildPreviewPrefabInstance.SetActive(tile);
        }
        if (!tile)
        {
            distributionRadiusOutline.Tiles = null;
            return;
        }

        if (buildPreviewPrefabInstance)
        {
            buildPreviewPrefabInstance.transform.position = tile.transform.position;
        }

        // The same square IProductionMember.DistributionTargets spans, cut to the sector's tiles.
        var radius = activeBuildingTemplate.OutputDistributionRadius;
        distributionRadiusOutline.Tiles = Enumerable.Range(-radius, radius * 2 + 1)
            .SelectMany(x => Enumerable.Range(-radius, radius * 2 + 1).Select(y => new Vector2Int(x, y)))
            .Select(offset => tile.Sector.GetTileOrDefault(tile.GridPosition + offset))
            .Where(target => target != null)
            .ToArray();

        productionUI.TargetTile = tile;
        productionUI.Input = activeBuildingTemplate.BaseInput.ToDictionary(pair => pair.Key, pair => (pair.Value, (int?)null));
        productionUI.Output = activeBuildingTemplate.BaseOutput.ToDictionary(pair => pair.Key, pair => (pair.Value.ToString(), (string)null));
    }
}
