/*
 * Keeps one stats panel for each sector of the current planet. When a sector is added, it
 * instantiates a panel under the parent transform and hands it the sector; when a sector is
 * removed, it destroys that panel. A dictionary keyed by sector tracks the panels. Sectors that
 * already exist at startup go through the same add callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameWorldStatsController : MonoBehaviour {
    [SerializeField]
    private GameWorldStatPanelController statsPanelPrefab;

    [SerializeField]
    private Transform parent;

    private Dictionary<PlanetSector, GameWorldStatPanelController> panels;

    private void Awake() {
        // Created in Awake so the dictionary exists before Start subscribes and the callbacks can
        // run.
        panels = new Dictionary<PlanetSector, GameWorldStatPanelController>();
    }

    private void Start() {
        Planet.Current.OnSectorAdded += PlanetSectorAddedCallback;
        Planet.Current.OnSectorRemoved += PlanetSectorRemovedCallback;
        init();
    }

    private void OnDestroy() {
        // Skips unsubscribing when no planet is current at teardown.
        if(Planet.Current == null) {
            return;
        }
        Planet.Current.OnSectorAdded -= PlanetSectorAddedCallback;
        Planet.Current.OnSectorRemoved -= PlanetSectorRemovedCallback;
    }

    private void init() {
        foreach(PlanetSector sector in Planet.Current.PlanetSectors) {
            PlanetSectorAddedCallback(sector);
        }
    }

    private void PlanetSectorRemovedCallback(PlanetSector sector) {
        if(!panels.ContainsKey(sector)) {
            return;
        }
        // A panel whose object was already destroyed compares equal to null here and is left
        // alone.
        if(panels[sector] == null) {
            return;
        }
        GameObject go = panels[sector].gameObject;
        panels.Remove(sector);
        Destroy(go);
    }

    private void PlanetSectorAddedCallback(PlanetSector sector) {
        // Stops a sector that both init and the added event report from getting two panels.
        if(panels.ContainsKey(sector)) {
            return;
        }
        GameWorldStatPanelController panel = Instantiate<GameWorldStatPanelController>(statsPanelPrefab, parent);
        panel.init(sector);
        panels.Add(sector, panel);
    }
}
