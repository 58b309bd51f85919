/*
 * Places the main building inside one sector while a tile selection runs. OnBeginSelection spawns
 * a copy of the building's visuals and subscribes to the hover event, so the copy follows the
 * hovered tile. OnEndSelection destroys the copy and unsubscribes, so the two calls must come as a
 * pair.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainBuildingTileSelection : MonoBehaviour, ITileSelection
{
    [SerializeField] private MainBuilding mainBuilding;
    [SerializeField] private PlanetSector sector;
    
    [SerializeField] private List<TileConfig> invisibleIndicatorList;
    public bool Cancellable => false;

    private GameObject buildPreviewPrefabInstance;

    public bool IsIndicatorVisible(Tile tile)
    {
        return !invisibleIndicatorList.Contains(tile.Config);
    }

    public bool IsValid(Tile tile)
    {
        return mainBuilding.IsValidTile(tile) && tile.Sector == sector;
    }

    public bool OnSelectValidTile(Tile tile)
    {
        var mainBuildingInstance = sector.CreateBuilding(mainBuilding, tile, false);
        // Unity's bool conversion is true only when CreateBuilding returned a live instance.
        return (bool)mainBuildingInstance;
    }

    public void OnBeginSelection(Tile hoveredTile)
    {
        GlobalEvents.MainBuildingBuildModeStarted?.Invoke(sector);
    
        buildPreviewPrefabInstance = GameObject.Instantiate(mainBuilding.VisualsRoot, transform);
        MoveBuildPreview(hoveredTile);

        // Moves player to sector
        PlayerMovement.Instance?.MoveToSector(sector);
        
        TileSelectionManager.OnTileHovered += MoveBuildPreview;
    }

    private void MoveBuildPreview(Tile tile)
    {
        // A null tile hides the preview, and the early return keeps its transform from being read.
        buildPreviewPrefabInstance.SetActive(tile);
        if (!tile)
        {
            return;
        }

        buildPreviewPrefabInstance.transform.position = tile.transform.position;
    }


    public void OnEndSelection()
    {
        Destroy(buildPreviewPrefabInstance);
        TileSelectionManager.OnTileHovered -= MoveBuildPreview;
    }
}
