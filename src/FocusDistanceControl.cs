/*
 * Sets the depth-of-field focus distance on the sibling Volume to the camera's distance from a
 * focus transform, eased by a smoother. The focus is the last hovered tile, shared statically
 * through Focus, with the current planet's active sector as fallback. Depth of field is switched
 * off while no focus exists.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

[RequireComponent(typeof(Volume))]
public class FocusDistanceControl : MonoBehaviour
{
    private DepthOfField _dofComponent;
    [SerializeField] private AnimationCurveMapperModule mapping;
    [SerializeField] private Transform Camera;
    [SerializeField] private SmoothFloatMovement smoothChanges;

    void Start()
    {
        var volume = GetComponent<Volume>();
        volume.profile.TryGet(out _dofComponent);
    }

    public static Transform Focus { get; set; }

    private void OnEnable()
    {
        TileSelectionManager.OnTileHovered += SetTileAsFocus;
    }

    private void OnDisable()
    {
        TileSelectionManager.OnTileHovered -= SetTileAsFocus;
        Focus = null;
    }

    static void SetTileAsFocus(Tile tile)
    {
        // A null tile clears Focus, so the next Update falls back to the active sector.
        Focus = tile?.transform;
    }

    void Update()
    {
        if (!Planet.Current)
        {
            return;
        }

        if (!Planet.Current.ActiveSector)
        {
            return;
        }

        if (!Focus)
        {
            Focus = Planet.Current?.ActiveSector?.transform;
        }

        // Transform converts to bool through Unity's null check, so depth of field turns off with
        // no focus.
        _dofComponent.active = Focus;
        
        if (!Camera || !Focus)
        {
            return;
        }

        // Straight-line world distance; e.g. the camera at (0,0,-10) and the focus at the origin
        // give 10.
        var targetDistance = (Camera.position - Focus.position).magnitude;
        _dofComponent.focusDistance.value =
            smoothChanges.nextValue(_dofComponent.focusDistance.value, targetDistance);
    }
}
