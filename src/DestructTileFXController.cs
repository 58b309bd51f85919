/*
 * Makes each listed particle system emit from the surface of the given mesh renderer.
 */
using System.Collections.Generic;

using UnityEngine;

public class DestructTileFXController : MonoBehaviour
{
    [SerializeField]
    private List<ParticleSystem> particleSystems = default;

    public void init(MeshRenderer meshRenderer)
    {
        foreach (var particleSystem in particleSystems)
        {
            // The shape module copy is a handle onto the particle system, so edits made through it
            // apply without assigning it back.
            var shape = particleSystem.shape;
            shape.enabled = true;
            shape.shapeType = ParticleSystemShapeType.MeshRenderer;
            shape.meshRenderer = meshRenderer;
        }
    }
}
