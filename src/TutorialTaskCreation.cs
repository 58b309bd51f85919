/*
 * Builds the tutorial as an ordered list of StoryTask objects, each with a translation key, an
 * activation trigger, a completion trigger and callbacks that limit or restore what the player can
 * do. The Chain extensions append tasks to one shared list and make each new task's activation
 * also wait on every task already in that list, so the tutorial advances one step at a time.
 * Helpers such as LimitBuildMenu, LimitContextMenu and HighlightTiles attach paired callbacks:
 * activation sets a static filter or highlight, and completion resets it. StoryTaskFactory strings
 * all steps together and relies on later tasks overwriting the static filters that earlier tasks
 * leave behind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class StoryTaskExtensions
{
    /// <summary>
    /// Wraps the single task in a new list and casts both Func&lt;bool&gt; triggers to
    /// GameplayTrigger, then defers to the list overload that builds the task.
    /// </summary>
    public static List<StoryTask> Chain(this StoryTask task, string translationKey, Func<bool> completionTrigger = null, Func<bool> activationTrigger = null, Action CompletedCallback = null, Action ActivatedCallback = null, bool repeating = false)
    {
        return new List<StoryTask>() { task }.Chain(translationKey, (GameplayTrigger)completionTrigger, (GameplayTrigger)activationTrigger, CompletedCallback, ActivatedCallback, repeating);
    }

    public static List<StoryTask> Chain(this StoryTask task, string translationKey, GameplayTrigger completionTrigger = null, GameplayTrigger activationTrigger = null, Action CompletedCallback = null, Action ActivatedCallback = null, bool repeating = false)
    {
        return new List<StoryTask>() { task }.Chain(translationKey, completionTrigger, activationTrigger, CompletedCallback, ActivatedCallback, repeating);
    }

    public static List<StoryTask> Chain(this List<StoryTask> tasks, string translationKey, Func<bool> completionTrigger = null, Func<bool> activationTrigger = null, Action CompletedCallback = null, Action ActivatedCallback = null, bool repeating = false)
    {
        return tasks.Chain(translationKey, (GameplayTrigger)completionTrigger, (GameplayTrigger)activationTrigger, CompletedCallback, ActivatedCallback, repeating);
    }

    /// <summary>
    /// Builds the StoryTask from the arguments. Note that the StoryTask constructor takes the
    /// activation trigger before the completion trigger, the reverse of this method's parameters.
    /// </summary>
    public static List<StoryTask> Chain(this List<StoryTask> tasks, string translationKey, GameplayTrigger completionTrigger = null, GameplayTrigger activationTrigger = null, Action CompletedCallback = null, Action ActivatedCallback = null, bool repeating = false)
    {
        return tasks.Chain(new StoryTask(translationKey, activationTrigger, completionTrigger, repeating, ActivatedCallback, CompletedCallback));
    }

    public static List<StoryTask> Chain(this StoryTask task, StoryTask other)
    {
        return new List<StoryTask>() { task }.Chain(other);
    }

    /// <summary>
    /// Mutates and returns the same list, so a run of Chain calls grows one list in call order. The
    /// completed-tasks trigger is built from the tasks before other is appended, and
    /// GameplayTrigger's + operator joins it with other's own activation trigger.
    /// </summary>
    public static List<StoryTask> Chain(this List<StoryTask> tasks, StoryTask other)
    {
        other.ActivationTrigger = GameplayTriggerFactory.StorytasksCompletedTrigger(tasks) + other.ActivationTrigger;
        tasks.Add(other);
        return tasks;
    }

    /// <summary>
    /// Calling LimitBuildMenu with no arguments makes allowedBuildings an empty array, so the
    /// filter returns false for every building type.
    /// </summary>
    public static StoryTask NoBuildMode(this StoryTask task)
    {
        return task.LimitBuildMenu();
    }

    /// <summary>
    /// The ?? false only matters when a null array is passed explicitly; in that case every
    /// building is hidden as well. The completion callback sets the filter back to null, which
    /// clears any filter written by another task in the meantime.
    /// </summary>
    public static StoryTask LimitBuildMenu(this StoryTask task, params Type[] allowedBuildings)
    {
        task.ActivatedCallback += () => BuildMenuVisibilityConfig.Filter = type => allowedBuildings?.Contains(type) ?? false;
        task.CompletedCallback += () => BuildMenuVisibilityConfig.Filter = null;

        return task;
    }

    /// <summary>
    /// Removes exactly the same tiles on completion that activation added, because both lambdas
    /// capture the same array.
    /// </summary>
    public static StoryTask HighlightTiles(this StoryTask task, params Tile[] tilesToHighlight)
    {
        task.ActivatedCallback += () => TileHighlighter.AddRange(tilesToHighlight);
        task.CompletedCallback += () => TileHighlighter.RemoveRange(tilesToHighlight);
        return task;
    }

    public static StoryTask NoContextMenu(this StoryTask task)
    {
        return task.LimitContextMenu(_ => false);
    }

    /// <summary>
    /// Hides the named options and keeps all others. With a null array, the ?? true is negated to
    /// false, so every option is hidden.
    /// </summary>
    public static StoryTask LimitContextMenuByNameInverted(this StoryTask task, params string[] allowedOptions)
    {
        return task.LimitContextMenu(option => !((allowedOptions?.ToList().Contains(option.Text())) ?? true));
    }

    /// <summary>
    /// Keeps only the options whose invoked Text matches an entry. A null array hides everything.
    /// </summary>
    public static StoryTask LimitContextMenuByName(this StoryTask task, params string[] allowedOptions)
    {
        return task.LimitContextMenu(option => (allowedOptions?.ToList().Contains(option.Text())) ?? false);
    }

    /// <summary>
    /// Compares the exact runtime type of the option's Source, so a subclass of a listed type does
    /// not match.
    /// </summary>
    public static StoryTask LimitContextMenuBySource(this StoryTask task, params Type[] allowedOptions)
    {
        return task.LimitContextMenu(option => (allowedOptions?.ToList().Contains(option.Source.GetType())) ?? false);
    }

    /// <summary>
    /// TileContextMenu.OptionFilter is one static field, so only the most recently activated task's
    /// filter applies. Clearing it on completion also removes a filter set by any other task.
    /// </summary>
    public static StoryTask LimitContextMenu(this StoryTask task, Func<TileContextMenu.ContextMenuOption, bool> filterFunction)
    {
        task.ActivatedCallback += () => TileContextMenu.OptionFilter = filterFunction;
        task.CompletedCallback += () => TileContextMenu.OptionFilter = null;
        return task;
    }

    /// <summary>
    /// Uses += so the new action runs after callbacks already attached, for example after the
    /// filter set by a helper or constructor argument.
    /// </summary>
    public static StoryTask OnCompletion(this StoryTask task, Action onCompletion)
    {
        task.CompletedCallback += onCompletion;
        return task;
    }

    public static StoryTask OnActivation(this StoryTask task, Action onActivation)
    {
        task.ActivatedCallback += onActivation;
        return task;
    }
}

public static class StoryTaskFactory
{
    /// <summary>
    /// Creates the whole tutorial in one expression. Values passed as arguments, such as the
    /// settler amounts, are evaluated here when the list is built. Lambdas look up sectors when
    /// they run, which matters because sectors 1 to 3 only exist later in the game.
    /// </summary>
    public static List<StoryTask> CreateStoryTasks()
    {
        // The listeners the event triggers add, kept so that they remove the same delegates.
        Action<PlanetSector, Planet> sectorDestroyed = null;
        Action<ExpeditionTarget> expeditionDone = null;
        // The first task has an empty key and no triggers. It hides only the demolish option and
        // gives sector 0 an initial 25 material.
        return new StoryTask("", null, null, false)
            .LimitContextMenuByNameInverted("$buildings/shared/contextMenu/demolish/label")
            .OnActivation(() => Planet.Current.GetSectorByIndex(0).AddResource(Resource.MATERIAL, 25))
            .Chain(new StoryTask("$HUD/storyTask/BuildMainBuilding",
                activationTrigger: () => TileSelectionManager.ActiveTileSelection is MainBuildingTileSelection,
                completionTrigger: GameplayTriggerFactory.BuildingBuiltTrigger<MainBuilding>(),
                ActivatedCallback: () =>
                {
                    // The event log stays hidden until LaunchTheRocket's completion callback sets
                    // CanShowEvents back to true.
                    EventLogUI.Instance.CanShowEvents = false;

                    // Restricts main building placement to tile (1, -2) of sector 0. The
                    // completion callback indexes the same coordinate to remove the highlight, so
                    // both places must change together.
                    var firstMainBuildingTile = Planet.Current.GetSectorByIndex(0).Tiles[new(1, -2)];
                    TileSelectionManager.TileSelectionFilter = new() { firstMainBuildingTile };
                    TileHighlighter.Add(firstMainBuildingTile);
                    // Keeps buildings from being abandoned until the second settler-sending task
                    // turns this off again.
                    AbstractBuilding.TutorialIsBlockingAbandon = true;
                },
                CompletedCallback: () =>
                {
                    // Setting the filter to null lifts the tile restriction for the steps that
                    // follow.
                    TileSelectionManager.TileSelectionFilter = null;
                    TileHighlighter.Remove(Planet.Current.GetSectorByIndex(0).Tiles[new(1, -2)]);
                }
            ))
            .Chain(BuildSpecificBuildingStoryTask<MiningRigBuilding>("$HUD/storyTask/PlaceMineOnMineralTiles", 0, new(3, -2)))
            .Chain(BuildSpecificBuildingStoryTask<HouseBuilding>("$HUD/storyTask/PlaceHouseToSupplyMineWithWorkers", 0, new(2, -2)))
            .Chain(BuildSpecificBuildingStoryTask<IndustrialFarmBuilding>("$HUD/storyTask/PlaceFarmToSupplyHouseWithFood", 0, new(3, -1)))
            .Chain(BuildSpecificBuildingStoryTask<WindTurbineBuilding>("$HUD/storyTask/PlaceTurbineToSupplyEnergyForYourBuildings", 0, new(2, -1)))
            .Chain(new StoryTask("$HUD/storyTask/SpeedupAndWaitForEnoughMaterialToBuildAPortal",
                completionTrigger: () => Planet.Current.GetSectorByIndex(0).GetResource(Resource.MATERIAL) >= 45,
                CompletedCallback: () => WorldSpeedControl.SetSpeedIncrease(0)
            ).NoBuildMode().NoContextMenu())
            .Chain(BuildSpecificBuildingStoryTask<HouseBuilding>("$HUD/storyTask/BuildASecondHouseToFullySupplyTheMine", 0, new(4, -2)))
            .Chain(BuildSpecificBuildingStoryTask<WindTurbineBuilding>("$HUD/storyTask/BuildAnotherTurbineToSupplyTheHouse", 0, new(4, -1)))
            .Chain(new StoryTask("$HUD/storyTask/WaitForTheRemainingMaterial",
                completionTrigger: () => Planet.Current.GetSectorByIndex(0).GetResource(Resource.MATERIAL) >= GlobalValues.PortalBuildingConstructionCost,
                ActivatedCallback: () => BuildMenuVisibilityConfig.Filter = _ => false,
                CompletedCallback: () => BuildMenuVisibilityConfig.Filter = null
            ))
            .Chain(BuildSpecificBuildingStoryTask<PortalBuilding>("$HUD/storyTask/BuildPortalToVentureForth", 0, new(0, -2)))
            .Chain(new StoryTask("$HUD/storyTask/PlaceTheNewMainBuildingAtASuitableLocation", null, GameplayTriggerFactory.BuildingBuiltTrigger<MainBuilding>(1)))
            .Chain(new StoryTask("$HUD/storyTask/ReturnToTheFirstColony", completionTrigger: () => Planet.Current.ActiveSector.Index == 0))
            .Chain(BuildSpecificBuildingsStoryTask<WindTurbineBuilding>("$HUD/storyTask/ThePortalNeedsEnergy", 0, new Vector2Int[] { new(-1, -1), new(-1, -2) }))
            .Chain(BuildSpecificBuildingStoryTask<HouseBuilding>("$HUD/storyTask/SupplyTheTurbinesWithWorkers", 0, new(0, -1)))
            .Chain(BuildSpecificBuildingStoryTask<IndustrialFarmBuilding>("$HUD/storyTask/WorkersNeedFood", 0, new(1, -1)))
            .Chain(SendSettlersTask("$HUD/storyTask/TransferYourSettlersToTheNextSectorViaThePortal", Galaxy.CurrentExcursion.SettlerBudget - 3 * GlobalValues.HouseBuildingOutputWorker))
            .Chain(SendSettlersTask("$HUD/storyTask/SomeSettlersAreStuckInYourHouses", 3 * GlobalValues.HouseBuildingOutputWorker)
                .OnActivation(() =>
                {
                    // This callback runs after SendSettlersTask's own activation callback, so its
                    // OptionFilter replaces the portal-only filter. Main building options stay
                    // hidden, and houses can now be abandoned to free their settlers.
                    AbstractBuilding.TutorialIsBlockingAbandon = false;
                    TileContextMenu.OptionFilter = option => !(option.Source is MainBuilding);
                    TileHighlighter.AddRange(Planet.Current.GetSectorByIndex(0).Buildings.Where(building => building is HouseBuilding).Select(b => b.OccupiedTile), true);
                    TileHighlighter.AddRange(Planet.Current.GetSectorByIndex(0).Buildings.Where(building => building is PortalBuilding).Select(b => b.OccupiedTile));
                })
                .OnCompletion(() =>
                {
                    // Clears every highlight in sector 0, covering both the houses and the portal
                    // added above.
                    TileHighlighter.Clear(Planet.Current.GetSectorByIndex(0));
                })
            )
            .Chain(BuildSpecificBuildingStoryTask<PortalBuilding>("$HUD/storyTask/BuildAnotherPortalAndAdvanceToTheNextIsland", 1, blockOtherBuildings: false))
            .Chain(new StoryTask("$HUD/storyTask/GatherSomeResearchPointsByBuildingAResearchStationOnAResearchTile",
                activationTrigger: () => Planet.Current.GetSectorByIndex(2) != null,
                completionTrigger: () => Galaxy.CurrentExcursion.CollectedResources >= 5,
                ActivatedCallback: () =>
                {
                    // The research tiles (METARESOURCE, where the station stands) are highlighted.
                    foreach(var pair in Planet.Current.GetSectorByIndex(2).Tiles.Where(pair=>pair.Value.Config.TileTagFlags.HasFlag(TileTag.METARESOURCE)))
                    {
                        TileHighlighter.Add(pair.Value);
                    }
                    // Every building except the portal may be built while the player gathers 5
                    // research points.
                    BuildMenuVisibilityConfig.Filter = type => type != typeof(PortalBuilding);
                    
                },
                CompletedCallback: () =>
                {
                    TileHighlighter.Clear(Planet.Current.GetSectorByIndex(2));
                    BuildMenuVisibilityConfig.Filter = null; }))

            .Chain(new StoryTask("$HUD/storyTask/BuildAnotherPortalAndAdvanceToTheNextIsland", completionTrigger: new GameplayTrigger(() => BuildingTileSelection.TriedToBuildPortal) + new GameplayTrigger(() => !(TileSelectionManager.ActiveTileSelection is BuildingTileSelection))))
            .Chain(new StoryTask("$HUD/storyTask/YouCannotBuildANewPortalWhileYouHaveThreeActiveColonies",
                completionTrigger: new GameplayEventTrigger(action => GlobalEvents.SectorDestroyed += sectorDestroyed = (_, _) => action(), action => GlobalEvents.SectorDestroyed -= sectorDestroyed),
                ActivatedCallback: () =>
                {
                    // Only the demolish option of sector 0's main building is offered, so the step
                    // can only end by destroying that colony.
                    TileContextMenu.OptionFilter = option => option.Source is MainBuilding mainBuilding && mainBuilding.Sector.Index == 0 && option.Text?.Invoke() == "$buildings/shared/contextMenu/demolish/label";
                },
                CompletedCallback: () =>
                {
                    // Main building options remain hidden after completion until the rocket step
                    // replaces this filter.
                    TileContextMenu.OptionFilter = option => !(option.Source is MainBuilding);
                }))
            .Chain(BuildSpecificBuildingStoryTask<PortalBuilding>("$HUD/storyTask/NowBuildAnotherPortalToAdvanceToTheNextIsland", 1, blockOtherBuildings: false))
            .Chain(new StoryTask("$HUD/storyTask/ClickOnAnyExpeditionTarget", 
                activationTrigger: () => Planet.Current.GetSectorByIndex(3) != null && !(TileSelectionManager.ActiveTileSelection is MainBuildingTileSelection),
                new GameplayEventTrigger(action => GlobalEvents.ExpeditionDone += expeditionDone = _ => action(), action => GlobalEvents.ExpeditionDone -= expeditionDone),
                false,
                ActivatedCallback: () =>
                {
                    TileHighlighter.AddRange(Planet.Current.GetSectorByIndex(3).Tiles.Values.Where(tile => tile.hasTag(TileTag.POI)));
                    // The first expedition cannot yield a ship piece or a reward choice that
                    // offers ModifySurroundingTiles. This filter is not reset on completion; the
                    // next task overwrites it.
                    ExpeditionTarget.ResultFilter = result => { return !(result is FindShipPiece) && !(result is RewardChoiceGroup choice && choice.Options.Any(option=>option is ModifySurroundingTiles)); };
                },
                CompletedCallback:() =>
                {
                    TileHighlighter.Clear(Planet.Current.GetSectorByIndex(3));
                }
            ))
            .Chain(new StoryTask("$HUD/storyTask/DoMoreExpeditions",
                completionTrigger: () => Galaxy.CurrentExcursion.PieceCollected,
                ActivatedCallback: () =>
                {
                    TileHighlighter.AddRange(Planet.Current.GetSectorByIndex(3).Tiles.Values.Where(tile =>
                    {
                        ExpeditionTarget target = tile.GetComponentInChildren<ExpeditionTarget>();
                        // The first check is a plain reference null test. The second uses Unity's
                        // overloaded equality, which also treats destroyed objects as null.
                        return target is not null && target != null && target.ExpeditionState == ExpeditionTarget.State.available;
                    }));
                    // Only ship-piece results are allowed now, so the step ends once
                    // PieceCollected becomes true. The completion callback then removes the
                    // filter.
                    ExpeditionTarget.ResultFilter = result => result is FindShipPiece;
                },
                CompletedCallback: () =>
                {
                    TileHighlighter.Clear(Planet.Current.GetSectorByIndex(3));
                    ExpeditionTarget.ResultFilter = null;
                }))
                .Chain(new StoryTask("$HUD/storyTask/BuildARocketToEscape",
                    completionTrigger: () =>Planet.Current.IsRocketBuilt,
                    ActivatedCallback: () =>
                    {
                        // Allows every option that is not from a main building, plus the main
                        // building's rocket build option. No completion callback is attached, so
                        // this filter remains until the launch step replaces it.
                        TileContextMenu.OptionFilter = option => !(option.Source is MainBuilding) || option.Text.Invoke() == "$buildings/main/contextMenu/rocket/build/label";
                    }))
                .Chain(new StoryTask("$HUD/storyTask/GatherAllYourSettlers",
                    completionTrigger: () => Planet.Current.PlanetSectors.Last().AmountSettlersOnSector() == Planet.Current.GetSettlerCountOnPlanet()))
                .Chain(new StoryTask("$HUD/storyTask/LaunchTheRocket",
                    completionTrigger: () => false,
                    ActivatedCallback: () =>
                    {
                        TileContextMenu.OptionFilter = option => (option.Source is MainBuilding && option.Text.Invoke() == "$buildings/main/contextMenu/rocket/launch/label");
                    },
                    CompletedCallback: () =>
                    {
                        EventLogUI.Instance.CanShowEvents = true;
                    }
                ))
            ;
    }

    /// <summary>
    /// The ResourceSentEventTrigger counts FROZEN_SETTLERS sent from fromSector, which is sector 0
    /// unless another value is given.
    /// </summary>
    private static StoryTask SendSettlersTask(string translationKey, int amount, int fromSector = 0)
    {
        return new StoryTask(translationKey,
            completionTrigger: new ResourceSentEventTrigger(Resource.FROZEN_SETTLERS, amount, fromSector),
            ActivatedCallback: () =>
            {
                // Blocks all building and leaves only the portal's Send10 and Send1 options, so
                // settlers can be moved only through the portal.
                BuildMenuVisibilityConfig.Filter = _ => false;
                TileContextMenu.OptionFilter = option => 
                option.Source is PortalBuilding && 
                (option.Text?.Invoke() == "$buildings/portal/contextMenu/Settler/Send10" || 
                option.Text?.Invoke() == "$buildings/portal/contextMenu/Settler/Send1");
                
            },
            CompletedCallback: () =>
            {
                BuildMenuVisibilityConfig.Filter = null;
                // Restores the filter that hides main building options rather than clearing it.
                TileContextMenu.OptionFilter = option => !(option.Source is MainBuilding);
            }
        );
    }

    
    private static StoryTask BuildSpecificBuildingStoryTask<T>(string translationKey, int sector, Vector2Int? locationFilter = null, bool blockOtherBuildings = true) where T : AbstractBuilding
    {
        // Turns an optional single location into a one-element array, or null, and always requires
        // exactly one building.
        return BuildSpecificBuildingsStoryTask<T>(translationKey, sector, locationFilter is not null ? new[] { (Vector2Int)locationFilter } : null, 1, blockOtherBuildings);
    }

    /// <summary>
    /// Builds a SequentialGameplayTrigger of N BuildingBuiltTrigger&lt;T&gt; instances. N is
    /// amount, else the location count, else 0. For example, two locations and no amount give N =
    /// 2. If both are null, the sequence is empty.
    /// </summary>
    private static StoryTask BuildSpecificBuildingsStoryTask<T>(string translationKey, int sector, Vector2Int[] locationFilter, int? amount  = null, bool blockOtherBuildings = true) where T : AbstractBuilding
    {
        return new StoryTask(translationKey, activationTrigger: null,
            new SequentialGameplayTrigger(Enumerable.Range(0, amount ?? locationFilter?.Length ?? 0).Select(_=> GameplayTriggerFactory.BuildingBuiltTrigger<T>())),
            repeating: false,
            ActivatedCallback: () => {
                // The sector is resolved when the task activates, not when the list is created.
                var sectorRef = Planet.Current.GetSectorByIndex(sector);
                // With no locations the filter becomes null, which leaves tile selection
                // unrestricted.
                TileSelectionManager.TileSelectionFilter = locationFilter?.Select(tile => sectorRef.Tiles[tile]).ToList();
                TileHighlighter.AddRange(locationFilter?.Select(location => sectorRef.Tiles[location]));
                if (blockOtherBuildings)
                {
                    BuildMenuVisibilityConfig.Filter = type => type == typeof(T);
                }
            },
            CompletedCallback: () => {
                // Clears the build menu filter only if this task set it, so a filter from another
                // source survives when blockOtherBuildings is false.
                if (blockOtherBuildings)
                {
                    BuildMenuVisibilityConfig.Filter = null;
                }
                TileSelectionManager.TileSelectionFilter = null;
                var sectorRef = Planet.Current.GetSectorByIndex(sector);
                if (locationFilter is not null)
                {
                    foreach (var tile in locationFilter)
                    {
                        // Clear removes every highlight in the sector, not only these locations,
                        // and it runs once per location.
                        TileHighlighter.Clear(sectorRef);
                    }
                }
            }
        );
    }
}
