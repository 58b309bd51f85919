using System;

using System.Collections.Generic;

using UnityEngine;



/// <summary>

/// The config serves as a filter to overlook building slot menu choices to exclude buildings.

/// To exclude a building, add it to the config to the <see cref="Buildings"/> list and use either the design-time filter or runtime filter

/// </summary>

[CreateAssetMenu(menuName = "BuildMenuVisibilityConfig")]

public class BuildMenuVisibilityConfig : ScriptableObjectBaseClass

{

    [field: SerializeField] public List<AbstractBuilding> Buildings { get; private set; }



    public static Func<Type, bool> Filter;



    /// <summary>
    /// Both the static Filter, when it is set, and the planet's unlocked types must allow the
    /// building's runtime type.
    /// </summary>
    public bool IsAvailable(AbstractBuilding building)

    {

        // With no Filter assigned, only the unlock check applies.
        return (Filter?.Invoke(building.GetType()) ?? true) && Planet.Current.UnlockedBuildingTypes.Contains(building.GetType());

    }

}
