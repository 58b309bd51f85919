using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The production step of one sector. Each step every member puts out what its current efficiency
/// allows (made from the inputs it was given in the step before), energy, food and workers reach
/// the members within the producers' distribution radius, and intermediate products are refined.
/// The results go into each member's CurrentProductionReport.
/// </summary>
public class ProductionCycle
{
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

        // Only the shared resources travel to other members.
        var supply = outputs.ToDictionary(output => output.Key,
            output => output.Value.Where(resource => resource.Key.IsSharedWithinDistributionRadius())
                .ToDictionary(resource => resource.Key, resource => resource.Value));
        var reach = members.ToDictionary(member => member,
            member => new HashSet<Vector2Int>(member.DistributionTargets));

        var provided = new Dictionary<IProductionMember, Dictionary<Resource, int>>();
        var deficit = false;
        foreach (var consumer in members.Where(member => !member.Disabled))
        {
            // Each producer's output reaches every member in its radius in full, as the tutorial's
            // map has one house supplying two turbines with workers.
            var producers = members.Where(producer => producer != consumer && reach[producer].Contains(consumer.Position)).ToList();
            var received = provided[consumer] = consumer.BaseInput.ToDictionary(input => input.Key,
                input => Mathf.Min(input.Value, producers.Sum(producer => supply[producer].GetValueOrDefault(input.Key))));
            deficit |= consumer.BaseInput.Any(input => received[input.Key] < input.Value);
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
}
