/*
 * Marks a building's route endpoint transform and decides which building types it may pair with.
 * When it is destroyed it notifies its listeners with itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class RouteEndpointController : MonoBehaviour
{
    [SerializeField] private List<Type> AllowedPartnerBuildings { get; set; } = new List<Type>();
    [SerializeField] private Transform endpoint;
    private SingleArgumentCallback<RouteEndpointController> _routeEndpointDestroyedCallback = new SingleArgumentCallback<RouteEndpointController>();

    
    /// <summary>
    /// Matches the exact runtime type only, so a subclass of a listed type is rejected.
    /// </summary>
    public bool isAllowed(AbstractBuilding building)
    {
        return AllowedPartnerBuildings.Contains(building.GetType());
    }

    public Transform Endpoint { get => endpoint; set => endpoint = value; }

    void OnDestroy()
    {
        // Passes itself so listeners can tell which endpoint went away.
        routeEndpointDestroyedCallback.notify(this);
    }

    public SingleArgumentCallback<RouteEndpointController> routeEndpointDestroyedCallback => _routeEndpointDestroyedCallback;
}
