/*
 * Prop pipeline step asset holding scatter settings as plain serialized floats. The settings are a
 * prop collection prefab, a base scale with horizontal and vertical variance, an amount range, a
 * vertical offset and a bound factor. TilePropDistribution reads the same fields through variable
 * references.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "planetGeneration/propgenerationpipelinestep/BoundaryDistribution")]
public class BoundaryDistribution : TilePropGenerationPipelineStep
{
    [SerializeField]
    private GameObject propCollectionPrefab = default;

    [SerializeField]
    private float scaleFactor = default;

    [SerializeField]
    private float scaleVariance = default;

    [SerializeField]
    private float scaleVarianceY = default;

    [SerializeField]
    private float amountMin = default;

    [SerializeField]
    private float amountMax = default;

    [SerializeField]
    private float offsetY = default;

    [SerializeField]
    private float boundFactor = default;
}
