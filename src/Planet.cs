/*
 * Runs one planet excursion as the scene's current planet. It keeps the ordered list of sectors
 * and generates new ones with SectorGeneration: the first in Start, and later ones when a portal
 * is built in a sector that has no gate yet. A coroutine ticks every child PlanetSector once per
 * TickRate seconds, then raises OnAfterMainLoopTick and checks for game over. Portal gates join a
 * source sector to the sector generated for it, and SendResource moves resources across them.
 * Sector destruction is queued and started one at a time in LateUpdate. Every ending goes through
 * EndExcursion, which records the result and shows the game over screen.
 */
using PropertyDrawers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = System.Random;

public class Planet : MonoBehaviour, ModifyableVariable.IContext
{
    private delegate void SectorCreatedCallback(PlanetSector sector);

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it points at the last Planet that woke; any Planet
    /// being destroyed sets it to null.
    /// </summary>
    public static Planet Current { get; private set; }

    [SerializeField]
    private PlanetVisualConfig visualConfig;

    // all unlocked buildings: every building type no permanent upgrade unlocks is always unlocked
    // for planets, the others are added by PermUpgrades.ApplyAllUnlocked
    public HashSet<Type> UnlockedBuildingTypes = new HashSet<Type>(typeof(AbstractBuilding).Assembly.GetTypes()
        .Where(type => type.IsSubclassOf(typeof(AbstractBuilding)))
        .Except(PermUpgrades.Groups.SelectMany(group => group.Upgrades).Select(upgrade => upgrade.Item).OfType<UnlockBuildingsUpgrade>().SelectMany(unlock => unlock.buildings)));

    private PlanetSector _activeSector;
    public Action<PlanetSector> ActiveSectorChanged;
    /// <summary>
    /// Links a portal building in its source sector to the sector that was generated for it. Source
    /// and Destination are fixed at construction, while Portal is replaced when a portal is built
    /// again in the same source sector (see PortalAdded).
    /// </summary>
    public class PortalGate
    {
        private AbstractBuilding _portal;
        private PlanetSector _source;
        private PlanetSector _destination;

        public PortalGate(AbstractBuilding portal, PlanetSector source, PlanetSector destination)
        {
            _portal = portal;
            _source = source;
            _destination = destination;
        }

        public AbstractBuilding Portal
        {
            get => _portal;
            set => _portal = value;
        }

        public PlanetSector Source
        {
            get => _source;
            private set => _source = value;
        }

        public PlanetSector Destination
        {
            get => _destination;
            private set => _destination = value;
        }
    }

    /// <summary>
    /// Created in Start. PortalAdded adds a gate only when none has the same Source, so that path
    /// gives each source sector at most one gate.
    /// </summary>
    private List<PortalGate> gates;

    /// <summary>
    /// Added to the previous sector's position when a new sector is placed; the first sector gets
    /// no offset.
    /// </summary>
    [SerializeField]
    private Vector3 PlanetSectorOffsets;

    // How many sectors were already created, used to determine seed. Increased whenever a new sector is completely done
    private int _sectorsCreatedCounter;

    [SerializeField]
    private ErrorMessageGameEvent errorGameEvent;


    private Coroutine mainLoopCoroutine;

    [Space]
    [Header("Out")]
    [SerializeField]
    private RocketStarted rocketStartAnimationPlayer;
    [SerializeField]
    private ColonyDetailGenerator detailGenerator;

    [SerializeField]
    private PlanetGenerationConfig planetGenerationConfig;

    [SerializeField]
    private GameOverScreen gameOverScreen;

    public PlanetInfo info => Galaxy.CurrentExcursion.PlanetInfo;

    public int Seed => info?.Seed ?? 0;

    private const float TickRate = 1f;

    public event Action OnTick;

    /// <summary>
    /// Sectors waiting for DoDestroy. LateUpdate starts at most one per frame, and only while
    /// currentDestructionAnim is null.
    /// </summary>
    private readonly Queue<PlanetSector> destroyQueue = new Queue<PlanetSector>();
    private PlanetSector currentDestructionAnim;

    public PlanetInfo.BIOME Biome => info.Biome;

    public static ModifyableInt MaxSectorCount => GlobalValues.MaxSectorCount;
    /// <summary>
    /// Passed as the choice count for sectors opened through portals; the first sector is created
    /// with 0.
    /// </summary>
    public static ModifyableInt NewSectorChoiceCount = new ModifyableInt(0);

    public PlanetSector ActiveSector
    {
        get => _activeSector;
        // The field is set before notifying, so listeners that read ActiveSector see the new
        // value. Both the callback object and the Action are notified, even when the value equals
        // the old one.
        set
        {
            _activeSector = value;
            this.activeSectorChangedCallback.notify(value);
            this.ActiveSectorChanged?.Invoke(value);
        }
    }

    public SingleArgumentCallback<PlanetSector> activeSectorChangedCallback { get; } = new SingleArgumentCallback<PlanetSector>();

    public List<PlanetSector> PlanetSectors { get; private set; } = new List<PlanetSector>();

    public event Action<PlanetSector> OnSectorAdded;
    public event Action<PlanetSector> OnSectorRemoved;
    public event Action OnDestroyed;

    public int SectorCount => this.PlanetSectors.Count;

    /// <summary>
    /// False when no sector has a rocket.
    /// </summary>
    public bool IsRocketBuilt => FindRocketManagerWithRocket()?.RocketDone ?? false;
    /// <summary>
    /// Top of the modifier context chain: there is no parent scope.
    /// </summary>
    public ModifyableVariable.IContext ParentScope => null;

    /// <summary>
    /// Awake runs before Start, so Current and the story tasks are set up before the first sector
    /// is created.
    /// </summary>
    private void Awake()
    {
        Current = this;
        this.initStoryTaskManager();
    }

    private void OnDestroy()
    {
        Current = null;
        this.OnDestroyed?.Invoke();
    }


    /// <summary>
    /// Order matters: the visual config and permanent upgrades are applied before any sector
    /// exists, the gate list is reset, and then sector 0 is generated with no previous sector and
    /// zero choices. Its callback makes it active, stores the excursion's settler budget as frozen
    /// settlers and subscribes to its portal events, so a portal built there opens the next sector.
    /// </summary>
    public void Start()
    {
        this.visualConfig.init(this.info.Biome);
        PermUpgrades.ApplyAllUnlocked(this);
        this.gates = new List<PortalGate>();
        this._sectorsCreatedCounter = 0;
        // create first sector
        this.CreateSector(null, delegate (PlanetSector sector)
        {
            this.ActiveSector = sector;
            if (!sector.AddResource(Resource.FROZEN_SETTLERS, Galaxy.CurrentExcursion.SettlerBudget, out int leftOver))
            {
                Debug.LogError($"Could not store initial settlers assigned to the excursion! {leftOver} settlers have been lost!");
            }
            sector.OnPortalBuilt += this.PortalAdded;
        }, 0);
        // Keeps a second main loop from starting.
        if (this.mainLoopCoroutine == null)
        {
            this.mainLoopCoroutine = this.StartCoroutine(this.MainLoop());
        }
    }

    /// <summary>
    /// Tutorial difficulty gets the story tasks; every other difficulty gets an empty task list.
    /// </summary>
    private void initStoryTaskManager()
    {
        if (Galaxy.ActiveGalaxy.Difficulty.isTutorial())
        {
            StoryTaskManager.Instance.SetTasks(StoryTaskFactory.CreateStoryTasks());
        }
        else
        {
            StoryTaskManager.Instance.SetTasks(new List<StoryTask>());
        }
    }

    // vvv TICK SYSTEM vvv
    // allows to get the time delta between last tick and current 
    // delta can be > 1 depending on simulation delta and when the last tick was
    private static float m_LastTick = -1f;

    public static float LastTick => m_LastTick;
    public static float NextTick => m_LastTick + TickRate;
    /// <summary>
    /// Fraction of a tick since the last one. With TickRate 1 and the last tick at 10.0, a
    /// Time.time of 10.25 gives 0.25. Before the first tick m_LastTick is -1, so at time 0.5 it
    /// reads 1.5. Nothing in this class resets these static values when a new Planet starts.
    /// </summary>
    public static float TickDelta => (Time.time - m_LastTick) / TickRate;
    public static int GameTick { get; private set; }

    /// <summary>
    /// Each pass waits TickRate seconds of scaled time, records the tick time, ticks the sectors,
    /// then raises OnAfterMainLoopTick, advances GameTick and checks for game over.
    /// </summary>
    public System.Collections.IEnumerator MainLoop()
    {
        while (true)
        {
            yield return new WaitForSeconds(TickRate);
            //tick clock
            m_LastTick = Time.time;
            // some entities need sub entities to tick first
            var subTickables = this.GetComponentsInChildren<PlanetSector>();
            // Sectors are collected from the transform hierarchy on every tick rather than taken
            // from PlanetSectors, so their order follows the hierarchy and inactive sector objects
            // are skipped.
            foreach (var subTickable in subTickables)
            {
                subTickable.TickMainLoop();
            }

            this.OnAfterMainLoopTick?.Invoke();
            GameTick++;
            this.CheckGameOver();
        }
    }
    // ^^^ TICK SYSTEM ^^^
    public void GiveUp()
    {
        this.EndExcursion(false, "gave up");
    }

    /// <summary>
    /// Does nothing unless some sector's rocket is finished. The tick loop is stopped before the
    /// animation plays, so no ticks or game over checks run during it. The excursion ends
    /// successfully when the animation completes.
    /// </summary>
    public void ExtractViaRocket()
    {
        var rocketSector = FindRocketManagerWithRocket();
        if (rocketSector?.RocketDone ?? false)
        {
            GlobalEvents.RocketStarted?.Invoke(this.ActiveSector);
            this.Stop();
            rocketStartAnimationPlayer.PlayRocketAnimation(FindRocketManagerWithRocket().Sector, () =>
            {
                // A result of zero means every settler on the planet is on the rocket's sector,
                // whose settlers return. Otherwise the reason shows their number.
                if (this.GetSettlerCountOnPlanet() - rocketSector.Sector.AmountSettlersOnSector() == 0)
                {
                    this.EndExcursion(true, "$UI/Excursion/GameOver/ReasonRocketExtracted");
                }
                else
                {
                    // For example, 12 settlers on the planet with 8 on the rocket's sector gives
                    // the numbered reason showing 8.
                    this.EndExcursion(true, string.Format(Translation.Translate("$UI/Excursion/GameOver/ReasonRocketExtractedNumbered"), rocketSector.Sector.AmountSettlersOnSector()));

                }
            });
        }
    }

    public Action OnAfterMainLoopTick;

    /// <summary>
    /// Runs after every tick. The empty-planet case is checked first, so a planet with no sectors
    /// reports the main building reason even though its settler count would also be zero.
    /// </summary>
    private void CheckGameOver()
    {
        if (this.PlanetSectors.Count == 0)
        {
            this.EndExcursion(false, "$UI/Excursion/GameOver/ReasonMainBuildingDied");
        }
        else if (this.GetSettlerCountOnPlanet() == 0)
        {
            this.EndExcursion(false, "$UI/Excursion/GameOver/ReasonAllSettlersDied");
        }
    }


    /// <summary>
    /// Pauses ticking. Continue starts a fresh MainLoop, which waits a full TickRate before its
    /// first tick.
    /// </summary>
    public void Stop()
    {
        this.StopCoroutine(this.mainLoopCoroutine);
        this.mainLoopCoroutine = null;
    }

    public void Continue()
    {
        if (this.mainLoopCoroutine == null)
        {
            this.mainLoopCoroutine = this.StartCoroutine(this.MainLoop());
        }
    }

    /// <summary>
    /// Matches the sector's Index property, not its position in PlanetSectors, and returns null
    /// when no sector matches.
    /// </summary>
    public PlanetSector GetSectorByIndex(int index)
    {
        return this.PlanetSectors.FirstOrDefault(sector => sector.Index == index);
    }

    /// <summary>
    /// Compares list positions. If first is not in the list, IndexOf gives -1, so the result is
    /// true exactly when second is at position 0.
    /// </summary>
    public bool IsNextSector(PlanetSector first, PlanetSector second)
    {
        var idx = this.PlanetSectors.IndexOf(first);
        return this.PlanetSectors.IndexOf(second) == (idx + 1);
    }

    public RocketManager FindRocketManagerWithRocket()
    {
        // Returns the first sector in list order whose RocketManager has a rocket, or null if
        // there is none.
        return this.PlanetSectors.FirstOrDefault(sector => sector.RocketManager.HasRocket)?.RocketManager;
    }

    // Optional Parameter to start looking for next Sector not from the ActiveSector but from a custom defined sector
    public PlanetSector NextSector(PlanetSector fromSector = null)
    {
        var active = fromSector;
        if (fromSector == null)
        {
            active = ActiveSector;
            fromSector = active;
        }

        if (active == null)
        {
            return null;
        }

        var selfIdx = this.PlanetSectors.IndexOf(fromSector);
        if (selfIdx >= this.PlanetSectors.Count - 1)
        {
            return null;
        }
        else
        {
            return this.PlanetSectors[selfIdx + 1];
        }
    }

    /// <summary>
    /// Gives null both for the first sector and for a sector that is not in the list (index -1).
    /// </summary>
    public PlanetSector PreviousSector(PlanetSector fromSector = null)
    {
        if (fromSector == null)
        {
            fromSector = ActiveSector;
        }

        var selfIdx = this.PlanetSectors.IndexOf(fromSector);
        if (selfIdx <= 0)
        {
            return null;
        }
        else
        {
            return this.PlanetSectors[selfIdx - 1];
        }
    }
    
    public void OnRocketBuild(PlanetSector sector)
    {
    }

    /// <summary>
    /// Does nothing when no excursion is active. Otherwise it records success, lets the galaxy
    /// complete the excursion for this planet to get the stats, and shows them with the reason. The
    /// reason is either a translation key or plain text such as "gave up".
    /// </summary>
    public void EndExcursion(bool success, string reason)
    {
        if (Galaxy.CurrentExcursion == null)
        {
            return;
        }

        Galaxy.CurrentExcursion.ExtractionSuccessful = success;
        var stats = Galaxy.ActiveGalaxy.CompletePlanetExcursion(this);
        this.gameOverScreen.Show(success, reason, stats);
    }

    /// <summary>
    /// When a gate already has this portal's sector as its Source, that gate is pointed at the new
    /// building and no sector is created. Only when no gate exists is a new sector generated, with
    /// NewSectorChoiceCount choices. Its callback records the gate and subscribes to the new
    /// sector, so a portal built there can open the next sector.
    /// </summary>
    private void PortalAdded(PortalBuilding portalGameObject)
    {
        AbstractBuilding abstractBuilding = portalGameObject.GetComponent<AbstractBuilding>();
        PortalGate targetGate = null;
        foreach (PortalGate gate in this.gates)
        {
            if (abstractBuilding.Sector == gate.Source)
            {
                gate.Portal = abstractBuilding;
                targetGate = gate;
                break;
            }
        }

        if (targetGate == null)
        {
            this.CreateSector(abstractBuilding.Sector, delegate (PlanetSector newSector)
            {
                this.gates.Add(new PortalGate(abstractBuilding, abstractBuilding.Sector, newSector));
                newSector.OnPortalBuilt += this.PortalAdded;
            }, (int) Planet.NewSectorChoiceCount);
        }
    }

    /// <summary>
    /// Throws when the biome has no generation configs. The config is chosen by a Random seeded
    /// from info.GetSectorSeed for the new sector's position: 0 for the first sector, otherwise the
    /// previous Index plus 1. For example, previous Index 2 gives 3. The same planet therefore
    /// picks the same configs.
    /// </summary>
    private void CreateSector(PlanetSector previousSector, SectorCreatedCallback callback, int sectorChoiceCount)
    {
        if (!this.planetGenerationConfig.configsByBiome.ContainsKey(this.info.Biome) || (this.planetGenerationConfig.configsByBiome[this.info.Biome]?.Count ?? 0) == 0)
        {
            throw new Exception($"No sector generation config found for biome {this.info.Biome}");
        }

        var configCount = this.planetGenerationConfig.configsByBiome[this.info.Biome].Count;
        var randomConfigIndex = new Random(this.info.GetSectorSeed(previousSector?.Index + 1 ?? 0)).Next(0, configCount);

        // _sectorsCreatedCounter is read when this call is made, before the callback increments
        // it.
        new SectorGeneration(this.planetGenerationConfig.configsByBiome[this.info.Biome][randomConfigIndex]).createNextSector((sector) =>
        {
            sector.transform.SetParent(this.gameObject.transform);
            if (previousSector != null)
            {
                // Translate moves the sector by the previous sector's position plus the offset,
                // relative to where the sector currently is.
                sector.transform.Translate(previousSector.transform.position + PlanetSectorOffsets);
            }

            this._sectorsCreatedCounter++;
            // Logged once Init has set the sector's index and seed.
            sector.OnSectorInitialized += initialized => AutarkisLogger.Log(new SectorGeneratedLogEntry(initialized.Seed, initialized.Index));
            callback.Invoke(sector);

            // Every building later built in this sector gets details generated around its occupied
            // tile.
            sector.OnBuildingBuilt += (building) => this.detailGenerator.generateDetails(building.OccupiedTile);
        }, this._sectorsCreatedCounter, sectorChoiceCount);
    }

    /// <summary>
    /// OnSectorAdded is raised after the add, so handlers already find the sector in PlanetSectors.
    /// </summary>
    public void RegisterSector(PlanetSector sector)
    {
        this.PlanetSectors.Add(sector);
        this.OnSectorAdded?.Invoke(sector);
    }

    /// <summary>
    /// OnSectorRemoved is raised even when the sector was not in the list.
    /// </summary>
    public void RemoveSector(PlanetSector sector)
    {
        this.PlanetSectors.Remove(sector);
        this.OnSectorRemoved?.Invoke(sector);
    }

    /// <summary>
    /// Builds a new flat list of every sector's buildings on each call.
    /// </summary>
    public List<AbstractBuilding> GetBuildings()
    {
        return this.PlanetSectors.SelectMany(sector => sector.BuildingsByTile.Values).ToList();
    }

    /// <summary>
    /// Only the gate whose Source is this sector is used. A failed portal energy check raises a
    /// warning and returns before logging. A shortage of the resource skips the transfer without a
    /// warning, but the send is still logged. On success, energy is consumed, the resource is
    /// moved, the portal and the destination tower are notified, and ResourceSent is raised.
    /// </summary>
    public void SendResource(PlanetSector sector, Resource resource, int amount)
    {
        foreach (PortalGate gate in this.gates)
        {
            if (gate.Source == sector)
            {
                if (!gate.Source.Portal.CheckSendResourceValidity(resource, amount))
                {
                    errorGameEvent.raise("$HUD/warning/notEnoughEnergyInPortal", this);
                    return;
                }
                if (gate.Source.GetResource(resource) >= amount)
                {
                    gate.Source.Portal.ConsumeEnergyForSending(resource, amount);
                    gate.Source.RemoveResource(resource, amount);
                    gate.Destination.AddResource(resource, amount);
                    if (gate.Portal is PortalBuilding portalBuilding)
                    {
                        portalBuilding.resourcesSent(amount);
                    }

                    gate.Destination.MainTower.resourcesReceived();
                    GlobalEvents.ResourceSent?.Invoke(gate.Source, gate.Destination, resource, amount);
                }
            }
        }

        AutarkisLogger.Log(new PortalSendMaterialLogEntry(resource, amount, sector.Index));
    }

    /// <summary>
    /// When the player abandons the sector, every building on it gets OnBeforeAbandon first. Then
    /// this sector and each sector before it, found by following PreviousSector, are queued with
    /// the nearest first. For a chain first, second, third, destroying the third queues third,
    /// second, first. Calling this twice queues the sectors twice.
    /// </summary>
    public void DestroySector(PlanetSector sector, bool byPlayer = false)
    {
        if (byPlayer)
        {
            foreach (AbstractBuilding building in sector.BuildingsByTile.Values)
            {
                building.OnBeforeAbandon();
            }
        }

        do
        {
            this.destroyQueue.Enqueue(sector);
            sector = sector.PreviousSector;
        } while (sector != null);
    }

    /// <summary>
    /// Advances the story tasks once per frame.
    /// </summary>
    private void Update()
    {
        StoryTaskManager.Instance.UpdateTasks();
    }

    /// <summary>
    /// Starts at most one queued destruction per frame, and only when no destruction is recorded as
    /// running.
    /// </summary>
    private void LateUpdate()
    {
        if (this.destroyQueue.Count == 0)
        {
            return;
        }

        if (this.destroyQueue.Count > 0 && this.currentDestructionAnim == null)
        {
            var nextSector = this.destroyQueue.Dequeue();
            this.currentDestructionAnim = nextSector;
            nextSector.DoDestroy();
        }
    }

    /// <summary>
    /// Sums the settlers across all registered sectors.
    /// </summary>
    public int GetSettlerCountOnPlanet()
    {
        return this.PlanetSectors.Sum(sector => sector.AmountSettlersOnSector());
    }

    /// <summary>
    /// Sums each resource over all sectors, flooring each sector's amount before adding, so 1.6 and
    /// 1.6 give 2, not 3. RESEARCH is then overwritten with the excursion's collected resources.
    /// </summary>
    public Dictionary<Resource, int> GlobalResources
    {
        get
        {
            var res = new Dictionary<Resource, int>();
            foreach (Resource resource in Enum.GetValues(typeof(Resource)))
            {
                res[resource] = 0;
                foreach (PlanetSector planetSector in this.PlanetSectors)
                {
                    res[resource] += (int) Mathf.Floor(planetSector.GetResource(resource));
                }
            }

            res[Resource.RESEARCH] = Galaxy.CurrentExcursion.CollectedResources;

            return res;
        }
    }

    /// <summary>
    /// True only for the planet at index 0 that has not been visited yet.
    /// </summary>
    public bool IsOnboardingPlanet =>
        this.info.Index == 0 && !this.info.Visited;
}
