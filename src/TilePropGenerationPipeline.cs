using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Rendering;

[CreateAssetMenu(menuName = "planetGeneration/TilePropGenerationPipeline")]
public class TilePropGenerationPipeline : ScriptableObject
{
    /// <summary>
    /// Steps run in list order when the pipeline runs; an empty list gives a tile with no props.
    /// </summary>
    [SerializeField]
    private List<TilePropGenerationPipelineStep> steps = default;

    [field: SerializeField]
    public Material TilePropMaterial { get; private set; }

    public void Generate(PlanetSector sector)
    {
    }

    public void RefreshTileProps(Tile tile)
    {
    }
}
