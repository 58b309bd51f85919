/*
 * Asset that bundles a name, a description, a pipeline pass value and a list of generation steps.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName ="planetGeneration/modifier")]
public class SectorGenerationModifier : ScriptableObjectBaseClass 
{
    public string Name;
    public string Description;
    public PipelinedScriptableWorldGenerator.PipelinePass InsertionPoint;
    /// <summary>
    /// The steps are serialized but hidden from the default inspector.
    /// </summary>
    [HideInInspector] [SerializeField] public List<ScriptableWorldGenerationStep> Steps;
}
