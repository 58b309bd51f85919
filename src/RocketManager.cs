using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Owns the rocket while it stands in this sector and passes it on to the next sector's manager.
/// </summary>
public class RocketManager : MonoBehaviour
{
    //The rocketPartGenerator on the place where the rocket was build = Sector
    [SerializeField]
    [UnityEngine.Serialization.FormerlySerializedAs("gameworld")]
    private PlanetSector sector;
    public Rocket Rocket
    {
        get;
        set;
    }
    public PlanetSector Sector
    {
        get => sector; private set => sector = value;
    }

    //if it has a finished rocket, we want to move it to the next sector where a planet has a Station where it can also finish building
    public bool RocketDone => Rocket?.IsDone ?? false;


    public bool HasRocket => Rocket != null;

    [SerializeField]
    private List<RocketPartConfig> partsToBuild;

    [SerializeField]
    private ErrorMessageGameEvent errorGameEvent;

    public event Action OnRocketReceived;

    public event Action OnRocketBuiltNextPart;

    public event Action OnRocketMovedToNextSector;

  
    /// <summary>
    /// Only one rocket per planet, and only in a sector that has a main tower.
    /// </summary>
    public bool TryCreateRocket()
    {
        if (Sector.Planet.FindRocketManagerWithRocket() != null)
        {
            return false;
        }

        if (!Sector.HasMainTower)
        {
            return false;
        }
        // The rocket shares this manager's part list rather than copying it.
        Rocket = new Rocket(partsToBuild);
        Sector.RegisterLongProduction(Rocket);
        Rocket.Active = true;

        Rocket.OnRocketPartDone += visualizeNextRocketPartOnThisSector;

        GlobalEvents.RocketBuildStarted?.Invoke(Sector);
        return true;
    }

    /// <summary>
    /// Moves only a rocket that is paused between parts, and only toward a next sector with a main
    /// tower whose portal allows sending.
    /// </summary>
    public bool moveRocketToNextSector()
    {
        PlanetSector next = Sector.Planet.NextSector(Sector);
        if (next == null)
        {
            return false;
        }

        if (!next.HasMainTower)
        {
            return false;
        }


        if (!HasRocket)
        {
            return false;
        }

        // IsBuildingPart reads Rocket.Active, so this check must stay after the HasRocket check or
        // it throws on null.
        if (IsBuildingPart)
        {
            return false;
        }

        if (!Sector.Portal.CanSendRocketPart())
        {
            return false;
        }

        // Unregister here and rewire the part event before handing over, so this sector no longer
        // ticks it or shows its parts.
        Sector.UnregisterLongProduction(Rocket);
        Rocket.OnRocketPartDone -= visualizeNextRocketPartOnThisSector;
        Rocket.OnRocketPartDone += next.RocketManager.visualizeNextRocketPartOnThisSector;

        next.RocketManager.Rocket = Rocket;

        // These events are called without a null check, so each needs at least one subscriber or
        // this throws.
        next.RocketManager.OnRocketReceived();

        this.Rocket = null;

        OnRocketMovedToNextSector();

        //Reregister the Rocket at next Sector
        next.RegisterLongProduction(next.RocketManager.Rocket);
        return true;
    }

    /// <summary>
    /// Throws when there is no rocket; check HasRocket first.
    /// </summary>
    public bool IsBuildingPart => Rocket.Active;
    public void CheatSetProgress(int progress)
    {
        Rocket.ConsumedMaterial = progress;
    }

    /// <summary>
    /// Pauses or resumes an existing rocket; with no rocket, it tries to create one.
    /// </summary>
    public void ToggleBuild()
    {
        //if a Rocket has already been created, i.e. we're not having a FinishedRocket here, we toggle whether it should build or not
        if (HasRocket)
        {
            Rocket.Active = !Rocket.Active;
            AutarkisLogger.Log(new RocketBuildToggledLogEntry(Rocket.Active));

            if (Rocket.Active)
            {
                GlobalEvents.RocketBuildStarted?.Invoke(Sector);
            }
        }

        //if NO rocket has been created yet, we do this
        else
        {
            TryCreateRocket();
        }
    }

    /// <summary>
    /// Ignores the config; the visualizer picks the next model by how many it already shows.
    /// </summary>
    public void visualizeNextRocketPartOnThisSector(RocketPartConfig config)
    {
        OnRocketBuiltNextPart();
    }

}
