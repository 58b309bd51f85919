/*
 * Runs the placement of one building chosen from the build menu. EnterBuildProcess stores the
 * template and asks the TileSelectionManager to start a selection with this object as its
 * ITileSelection. The other public methods answer that selection's validity, indicator and click
 * queries. While a selection is open, a preview copy of the template's visuals follows the hovered
 * tile and the open-build-menu action is enabled without its right mouse binding. OnEndSelection
 * undoes the preview, the outline data, the hover subscription and the binding mask.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;

public partial class BuildingTileSelection : MonoBehaviour, ITileSelection
{
    /// <summary>
    /// Static flag, set only when a portal build is refused by the dialogue controller; nothing in
    /// this class resets it.
    /// </summary>
    public static bool TriedToBuildPortal = false;

    public AbstractBuilding ActiveBuildingTemplate => activeBuildingTemplate;
    private AbstractBuilding activeBuildingTemplate;
    [SerializeField] private TileSelectionManager tileSelectionManager;
    [SerializeField] private EmitParticleController particleEmitter;
    [SerializeField] private ErrorMessageGameEvent errorMessageGameEvent;
    [SerializeField] private List<TileConfig> invisibleIndicatorList;

    [SerializeField] private TileOutline distributionRadiusOutline;
    [SerializeField] private SingleTileProductionUI productionUI;

    public void EnterBuildProcess(AbstractBuilding building)
    {
        // The match is on the prefab's exact name, and when TestPortalBuild returns true the input
        // state is exited and no selection starts.
        if(building.name == "PortalPrefab" && PortalDialogueEventController.Instance.TestPortalBuild())
        {
            TriedToBuildPortal = true;
            GameplayInputHandler.Instance.ExitStateFinished();
            return;
        }

        activeBuildingTemplate = building;
        tileSelectionManager.TryStartTileSelection(this);

        // The outline only gets the template's output resources for which
        // IsSharedWithinDistributionRadius is true.
        distributionRadiusOutline.Resources = building.BaseOutput.Keys.Where(ResourceExtensions.IsSharedWithinDistributionRadius).ToArray();

        GlobalEvents.EnterBuildProcess?.Invoke();
    }

    public bool IsValid(Tile tile)
    {
        return tile.CanBuildBuilding(activeBuildingTemplate);
    }

    /// <summary>
    /// Looser than IsValid: only space and range are checked, and tiles whose config is in
    /// invisibleIndicatorList never show an indicator.
    /// </summary>
    public bool IsIndicatorVisible(Tile tile) {
        return tile.HasSpaceAndInRange(activeBuildingTemplate) && !invisibleIndicatorList.Contains(tile.Config);
    }

    private GameObject buildPreviewPrefabInstance;

    public void OnBeginSelection(Tile hoveredTile)
    {
        // The preview is parented to this object, and a missing result only logs a warning.
        buildPreviewPrefabInstance = Instantiate(activeBuildingTemplate.VisualsRoot, transform);
        if (!buildPreviewPrefabInstance) {
            Debug.LogWarning(activeBuildingTemplate.name + " has no preview prefab");
        }
        MoveBuildPreview(hoveredTile);

        // The handler is on a static event, so it must be removed in OnEndSelection or it keeps
        // moving a destroyed preview.
        TileSelectionManager.OnTileHovered += MoveBuildPreview;
        EnableBuildMenuBindings();
        MoveBuildPreview(hoveredTile);
    }

    public void OnEndSelection()
    {
        Destroy(buildPreviewPrefabInstance);
        distributionRadiusOutline.Tiles = null;
        distributionRadiusOutline.Resources = null;

        TileSelectionManager.OnTileHovered -= MoveBuildPreview;
        DisableBuildMenuBindings();

        productionUI.gameObject.SetActive(false);
    }

    private void EnableBuildMenuBindings()
    {
        // Prevent right mouse shortcut
        GameplayInputHandler.Instance.Input.Menus.OpenBuildMenu.Enable();
        // Every binding except the right mouse button is kept, so right-click cannot open the
        // build menu during placement.
        var bindings = GameplayInputHandler.Instance.Input.Menus.OpenBuildMenu.bindings.Where(binding =>
            !binding.effectivePath.Equals("<Mouse>/rightButton"));

        // The mask's path is the kept effective paths joined with semicolons.
        GameplayInputHandler.Instance.Input.Menus.OpenBuildMenu.bindingMask = new InputBinding
        {
            path = string.Join(';', bindings.Select(b => b.effectivePath))
        };
    }

    private void DisableBuildMenuBindings()
    {
        GameplayInputHandler.Instance.Input.Menus.OpenBuildMenu.Disable();
        // Clearing the mask restores every binding for the next use of the action.
        GameplayInputHandler.Instance.Input.Menus.OpenBuildMenu.bindingMask = null;
    }

    public bool OnSelectValidTile(Tile tile)
    {
        tile.Sector.CreateBuilding(activeBuildingTemplate, tile, true);
        // Placement always reports success once CreateBuilding has been called.
        return true;
    }

    public void OnSelectInvalidTile(Tile tile)
    {
        // An invalid click only plays particles at the tile's position; nothing is built.
        particleEmitter.emit(tile.transform.position);
    }
}
