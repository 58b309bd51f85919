/*
 * Stores one expedition's settings, creatable from the asset menu: its material cost, build time
 * in rounds, translated title and description keys, and possible results.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "expedition/config")]
public class ExpeditionConfig : ScriptableObjectBaseClass
{
    [field: SerializeField]
    public int TotalRequiredMaterial { get; private set; }
    
    public List<ScriptableExpeditionResult> possibleResults;

    /// <summary>
    /// Exposed read-only; the planning menu shows its Value as the time cost.
    /// </summary>
    [SerializeField] private FloatVariableReference neededRoundsToBuild;

    public FloatVariableReference NeededRoundsToBuild => neededRoundsToBuild;

    [field: SerializeField]
    [field: TranslationKey]
    public string ExpeditionTitle { get; private set; }

    [field: SerializeField] 
    [field: TranslationKey]
    public string ExpeditionDescription { get; private set; }
}
