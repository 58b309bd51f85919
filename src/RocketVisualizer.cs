/*
 * Places one prefab per built rocket part at the main tower's rocket position plus a per-part
 * offset, parented to the tower's tile. The list of spawned objects grows in step with built
 * parts, and its count picks the next visualization. Awake subscribes to the manager and global
 * events. Moving the rocket away, a rocket start or destruction removes all objects and
 * unsubscribes; a new sector rebuilds them at fresh positions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RocketVisualizer : MonoBehaviour
{



    [Serializable]
    public class RocketPartVisualization
    {
        [SerializeField]
        GameObject RocketPartVisualizationPrefab;
        public GameObject rocketPartVisualizationPrefab => RocketPartVisualizationPrefab;

        [SerializeField]
        Vector3 Offset;
        public Vector3 offset => Offset;
    }


    [SerializeField]
    RocketManager RocketManager;


    [SerializeField]
    List<RocketPartVisualization> VisualizableParts;
    /// <summary>
    /// Its count equals the number of parts shown and is the index of the next entry in
    /// VisualizableParts.
    /// </summary>
    List<GameObject> visualizedRocketPartsList = new List<GameObject>();

    
    void Awake()
    {
        this.RocketManager.OnRocketReceived += showAllBuiltRocketParts;
        this.RocketManager.OnRocketBuiltNextPart += showNextRocketPart;
        // Leaving the sector reuses OnDestroy: clear the models and unsubscribe.
        this.RocketManager.OnRocketMovedToNextSector += OnDestroy; //keep it simple :)
        GlobalEvents.RocketStarted += removeRocketWithAllReferences;
        Planet.Current.OnSectorAdded += updateRocketPosition;
    }

    
    /// <summary>
    /// Positions come from the main tower, so every part is destroyed and respawned.
    /// </summary>
    private void updateRocketPosition(PlanetSector sector)
    {
        if (!RocketManager.HasRocket) // not yet created
        {
            return;
        }
        destroyAllRocketParts();
        showAllBuiltRocketParts();
    }

    void OnDestroy() => removeRocketWithAllReferences(null);
    /// <summary>
    /// Continues from the current list count, so callers clear the list first, as
    /// updateRocketPosition does.
    /// </summary>
    void showAllBuiltRocketParts()
    {
        int builtRocketParts = this.RocketManager.Rocket.CompletedParts; //Alle Parts die der rocketManager kennt und gebaut hat.
        for (int i = 0; i < builtRocketParts; i++)
        {
            showNextRocketPart();
        }
    }
    void showNextRocketPart()
    {
        //index using the builtparts count
        int index = visualizedRocketPartsList.Count;
        // VisualizableParts needs at least one entry per rocket part, or this index is out of
        // range.
        RocketPartVisualization partVisualization = VisualizableParts[index];

        MainBuilding building = RocketManager.Sector.MainTower;

        Vector3 basePosition = building.GetPositionForRocket().transform.position;
        Vector3 modelPosition = basePosition + partVisualization.offset;
        // Parented to the tower's tile so the model follows that tile's transform.
        GameObject modelReference = Instantiate(partVisualization.rocketPartVisualizationPrefab, modelPosition, Quaternion.identity, building.OccupiedTile.transform);

        visualizedRocketPartsList.Add(modelReference);
    }

    private void removeRocketWithAllReferences(PlanetSector sector = null)
    {
        destroyAllRocketParts();
        unsubscribeEvents();
    }

    private void destroyAllRocketParts()
    {
        //destroy all the RocketParts
        visualizedRocketPartsList.Reverse(); //reverse order to be nice :)
        // Destroy is deferred by Unity, so Clear afterwards only drops the references.
        foreach (GameObject rocket in visualizedRocketPartsList)
        {
            Destroy(rocket.gameObject);
        }

        visualizedRocketPartsList.Clear();
    }

    private void unsubscribeEvents()
    {
        //remove references to eventsubscribers
        this.RocketManager.OnRocketReceived -= showAllBuiltRocketParts;
        this.RocketManager.OnRocketBuiltNextPart -= showNextRocketPart;
        this.RocketManager.OnRocketMovedToNextSector -= OnDestroy;
        GlobalEvents.RocketStarted -= removeRocketWithAllReferences;
        // Unity's bool conversion is also false for a destroyed planet, so no handler is removed
        // from it.
        if (Planet.Current) {
        Planet.Current.OnSectorAdded -= updateRocketPosition;}
    }
}
