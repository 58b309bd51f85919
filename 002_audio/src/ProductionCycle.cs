using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The production step of one sector. Each step every member puts out what its current efficiency
/// allows (made from the inputs it was given in the step before), energy, food and workers are
/// handed to the members within the producers' distribution radius, and intermediate products are
/// refined. The results go into each member's CurrentProductionReport.
/// </summary>
public class ProductionCycle
{
    /// <summary>
    /// Registration order; it breaks ties between members of the same priority.
    /// </summary>
    private readonly List<IProductionMember> members = new();

    /// <summary>
    /// Whether some member was short of inputs in the last step, so ResourceDeficit is raised only
    /// when a shortage begins.
    /// </summary>
    private bool hadDeficit;

    public void Register(AbstractBuilding building)
    {
        members.Add(building);
    }

    public void Unregister(AbstractBuilding building)
    {
        members.Remove(building);
    }

    public void DoProductionStep()
    {
        // Made from the inputs provided in the last step; with no report yet, a member with inputs
        // makes nothing and one without inputs runs at full efficiency.
        var outputs = members.ToDictionary(member => member,
            member => member.EffectiveOutput(member.CurrentProductionReport?.provided));

        // Only the shared resources travel to other members; what is left of them is lost.
        var supply = outputs.ToDictionary(output => output.Key,
            output => output.Value.Where(resource => resource.Key.IsSharedWithinDistributionRadius())
                .ToDictionary(resource => resource.Key, resource => resource.Value));
        var reach = members.ToDictionary(member => member,
            member => new HashSet<Vector2Int>(member.DistributionTargets));
        var consumers = members.Where(member => !member.Disabled).ToList();
        var consumersInReach = members.ToDictionary(producer => producer,
            producer => consumers.Count(consumer => consumer != producer && reach[producer].Contains(consumer.Position)));

        var provided = new Dictionary<IProductionMember, Dictionary<Resource, int>>();
        var deficit = false;
        // OrderByDescending is stable, so equal priorities keep registration order.
        foreach (var consumer in consumers.OrderByDescending(PriorityOf))
        {
            var received = provided[consumer] = new Dictionary<Resource, int>();
            // Producers that reach the fewest consumers are drawn from first, so those that can
            // serve many are kept for the others; then the nearest first.
            var producers = members
                .Where(producer => producer != consumer && reach[producer].Contains(consumer.Position))
                .OrderBy(producer => consumersInReach[producer])
                .ThenBy(producer => (producer.Position - consumer.Position).sqrMagnitude)
                .ToList();

            foreach (var (resource, demand) in consumer.BaseInput)
            {
                var missing = demand;
                foreach (var producer in producers)
                {
                    if (missing <= 0)
                    {
                        break;
                    }

                    var taken = Mathf.Min(missing, supply[producer].GetValueOrDefault(resource));
                    if (taken > 0)
                    {
                        supply[producer][resource] -= taken;
                        missing -= taken;
                    }
                }

                received[resource] = demand - Mathf.Max(0, missing);
                deficit |= missing > 0;
            }
        }

        foreach (var member in members)
        {
            member.CurrentProductionReport = new ProductionReport(
                provided.GetValueOrDefault(member) ?? new Dictionary<Resource, int>(),
                Refine(member, outputs[member]));
        }

        if (deficit && !hadDeficit)
        {
            GlobalEvents.ResourceDeficit?.Invoke();
        }
        hadDeficit = deficit;
    }

    /// <summary>
    /// Intermediates are added to the member's refinement progress, and every full batch of
    /// "required" units becomes one unit of the refined resource; e.g. 30 dust at 25 per material
    /// gives 1 material and keeps 5 dust. Intermediates the member cannot refine (such as an
    /// exhausted research deposit) are lost. Outputs that are neither shared nor intermediate are
    /// finished products as they are.
    /// </summary>
    private static Dictionary<Resource, int> Refine(IProductionMember member, Dictionary<Resource, int> output)
    {
        var refined = new Dictionary<Resource, int>();
        foreach (var (resource, amount) in output)
        {
            if (amount <= 0 || resource.IsSharedWithinDistributionRadius())
            {
                continue;
            }

            if (!resource.IsRefinedIntermediateResource())
            {
                refined[resource] = refined.GetValueOrDefault(resource) + amount;
                continue;
            }

            if (!member.RefinedResourceProduction.TryGetValue(resource, out var stats))
            {
                continue;
            }

            var progress = member.RefinedResourceProgress.GetValueOrDefault(resource) + amount;
            member.RefinedResourceProgress[resource] = progress % stats.required;
            if (progress >= stats.required)
            {
                refined[stats.refinedResource] = refined.GetValueOrDefault(stats.refinedResource) + progress / stats.required;
            }
        }

        return refined;
    }

    /// <summary>
    /// Members that supply energy, food or workers are served first so the supply network keeps
    /// running, then the other producers; members that make nothing (e.g. the portal's energy
    /// store) come last.
    /// </summary>
    private static int PriorityOf(IProductionMember member)
    {
        if (member.BaseOutput.Count == 0)
        {
            return ProductionPriority.Low;
        }

        return member.BaseOutput.Keys.Any(ResourceExtensions.IsSharedWithinDistributionRadius)
            ? ProductionPriority.High
            : ProductionPriority.Default;
    }
}
