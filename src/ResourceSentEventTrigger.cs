/*
 * Is satisfied once a given resource has been sent from one sector in a cumulative amount at least
 * equal to the target. It listens to the global resource-sent event between Initialize and
 * completion or Dispose.
 */
using System;
using UnityEngine;

public class ResourceSentEventTrigger : GameplayTrigger
{
    private int totalAmountSent = 0;
    private int amountRequired = 0;
    private int sourceSector = 0;
    private Resource resource;

    /// <summary>
    /// An amount of zero or less is satisfied before any send. For example, with a target of 10,
    /// sends of 4 and 7 reach 11 and complete it.
    /// </summary>
    private bool IsDone => totalAmountSent >= amountRequired;
    
    public ResourceSentEventTrigger(Resource resource, int amount, int sourceSector) : base(null)
    {
        this.resource = resource;
        this.amountRequired = amount;
        this.sourceSector = sourceSector;
        this.check = () => IsDone;
    }

    public override void Initialize()
    {
        GlobalEvents.ResourceSent += ResourceSent;
    }
    
    private void ResourceSent(PlanetSector from, PlanetSector to, Resource resource, int amount)
    {
        if (resource != this.resource)
        {
            return;
        }
        
        // Only the sending sector is matched against the index, so any destination counts.
        if (from.Index != this.sourceSector)
        {
            return;
        }
        
        totalAmountSent += amount;

        if (IsDone)
        {
            // Detaching at the target stops further counting, so the total stays at the value that
            // met the threshold.
            GlobalEvents.ResourceSent -= ResourceSent;
        }
    }

    public override void Dispose()
    {
        base.Dispose();
        // Detaching again here covers a trigger that is disposed before it reaches its target.
        GlobalEvents.ResourceSent -= ResourceSent;
    }
}
