using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Builds gameplay triggers out of the trigger classes: combinations for the trigger operators and
/// the story task triggers.
/// </summary>
public static class GameplayTriggerFactory
{
    /// <summary>
    /// Passes once the first and then the second have passed, in that order.
    /// </summary>
    public static GameplayTrigger Sequential(GameplayTrigger first, GameplayTrigger second)
    {
        return new SequentialGameplayTrigger(first, second);
    }

    public static GameplayTrigger AllTrigger(GameplayTrigger a, GameplayTrigger b)
    {
        return new ParallelGameplayTrigger(ParallelGameplayTrigger.Operation.All, a, b);
    }

    public static GameplayTrigger AnyTrigger(GameplayTrigger a, GameplayTrigger b)
    {
        return new ParallelGameplayTrigger(ParallelGameplayTrigger.Operation.Any, a, b);
    }

    /// <summary>
    /// Passes when every given task is done. The list is copied, because the caller keeps adding
    /// tasks to it.
    /// </summary>
    public static GameplayTrigger StorytasksCompletedTrigger(List<StoryTask> tasks)
    {
        var tasksSoFar = tasks.ToList();
        return new GameplayTrigger(() => tasksSoFar.All(task => task.State == StoryTask.TaskState.done));
    }

    /// <summary>
    /// Passes when a building of type T is built after the trigger was initialised, in the sector
    /// with the given index if one is given. Several in a sequence count several buildings.
    /// </summary>
    public static GameplayTrigger BuildingBuiltTrigger<T>(int? sectorIndex = null) where T : AbstractBuilding
    {
        Action<AbstractBuilding> listener = null;
        return new GameplayEventTrigger(
            complete => GlobalEvents.BuildingBuilt += listener = building =>
            {
                if (building is T && (sectorIndex == null || building.Sector.Index == sectorIndex))
                {
                    complete();
                }
            },
            complete => GlobalEvents.BuildingBuilt -= listener);
    }
}
