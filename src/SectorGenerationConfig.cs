/*
 * Holds the settings that SectorGeneration reads: the sector prefab, the per-card modifier amount
 * and the modifier groups.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "planet/SectorGenerationConfig")]
public class SectorGenerationConfig : ScriptableObjectBaseClass
{
    public GameObject GameworldPrefab
    {
        get { return gameworldPrefab; }
    }
    public FloatVariableReference AmountOfModsToSelectPerCard
    {
        get { return amountOfModsToSelectPerCard; }
    }
    public List<SectorGenerationModifierGroup> AvailableGroups
    {
        get { return availableGroups; }
    }

    [SerializeField]
    private GameObject gameworldPrefab;
    /// <summary>
    /// Read as an integer. Group combinations use twice this value, and each card draws this many
    /// modifiers.
    /// </summary>
    [SerializeField]
    [Header("Amount per Card AND Type")]
    private FloatVariableReference amountOfModsToSelectPerCard;
    /// <summary>
    /// SectorGeneration reads index 0 whenever it offers choices.
    /// </summary>
    [SerializeField]
    private List<SectorGenerationModifierGroup> availableGroups;
}
