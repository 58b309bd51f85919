/*
 * Outlines every tile of one sector that any missile factory covers, rebuilding from the shared
 * coverage map each time the factories report a change; when the sector has no entry the outline
 * receives null.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(TileOutline))]
public class AntiMissileMeteorOutline : MonoBehaviour
{
    #region Visuals Impl
    private TileOutline m_outline;

    private TileOutline Outline => m_outline ??= GetComponent<TileOutline>();
    #endregion
    [SerializeField]
    private PlanetSector sector;

    private void Start()
    {
        // Fixes the location of the highlight when moving the mouse.
        transform.position -= sector.transform.position;
    }


    public void OnEnable()
    {
        AntiMeteorMissileFactoryBuilding.OnCoveredTilesChanged += UpdateOutline;
    }

    public void OnDisable()
    {
        AntiMeteorMissileFactoryBuilding.OnCoveredTilesChanged -= UpdateOutline;
    }

    private void OnDestroy()
    {
    }


    private void UpdateOutline()
    {
        Outline.Tiles = AntiMeteorMissileFactoryBuilding.CoveredTiles.GetValueOrDefault(sector)?.Keys.ToArray();
    }
}
