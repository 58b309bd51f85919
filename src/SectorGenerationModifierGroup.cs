/*
 * Asset that holds a list of modifiers and returns one of them at random.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "planetGeneration/modifierGroup")]
public class SectorGenerationModifierGroup : ScriptableObjectBaseClass, IComparable
{
    [SerializeField] private List<SectorGenerationModifier> groupEntries;
    public List<SectorGenerationModifier> GroupEntries => groupEntries;
    public SectorGenerationModifier getRandom()
    {
        // The integer overload excludes its maximum, so any index from 0 to Count - 1 can come
        // out; an empty list throws.
        return groupEntries[UnityEngine.Random.Range(0, groupEntries.Count)];
    }
    
    public int CompareTo(object obj)
    {
        // This returns 0 only for an equal group and 1 otherwise, never a negative value; an
        // argument that is not a group throws InvalidCastException.
        if (!((SectorGenerationModifierGroup)obj).Equals(this))
            return 1;
        return 0;
    }
}
