/*
 * Moves the live particles of a particle system along a curved path from startPoint to
 * targetPoint; emission stays stopped until init supplies both points. Each frame, every
 * particle's age fraction picks its spot on a quadratic Bezier curve. Perlin noise and a vertical
 * curve offset are then added, and the particles are written back.
 */
using UnityEngine;

public class SplineParticleFx : MonoBehaviour
{
    [SerializeField] private Transform startPoint;
    [SerializeField] private Transform targetPoint;
    [SerializeField] private ParticleSystem particleSystem;
    [SerializeField] private AnimationCurve offsetStrengthCurveY;

    [SerializeField] private float noiseScale = 1f;
    [SerializeField] private Vector3 noiseMovement = Vector3.one;

    [SerializeField] private Vector3 offset = new Vector3(0, 1, 0);
    [SerializeField] private float offsetStrength = 1f;

    ParticleSystem.Particle[] particles;

    void Start()
    {
        particleSystem.Stop();
    }

    void Update()
    {
        MoveParticles();
    }

    public void setEmitAmount(float amount)
    {
        var emission = particleSystem.emission;
        emission.rateOverTime = amount;
    }

    public void init(Transform startPoint, Transform targetPoint)
    {
        this.startPoint = startPoint;
        this.targetPoint = targetPoint;
        particleSystem.Play();
    }

    void MoveParticles()
    {
        // The buffer is resized only when maxParticles changes.
        if (particles?.Length != particleSystem.main.maxParticles)
        {
            particles = new ParticleSystem.Particle[particleSystem.main.maxParticles];
        }
        int particleCount = particleSystem.GetParticles(particles);

        for (int i = 0; i < particleCount; i++)
        {
            // The age fraction runs from 0 at birth to 1 at death: for example, 0.75 s left of a 1
            // s lifetime gives 0.25.
            float lifeRatio = 1.0f - (particles[i].remainingLifetime / particles[i].startLifetime);

            // The control point sits at the start shifted by offset, which bows the path.
            Vector3 startOffset = startPoint.position + offset;

            Vector3 curvePoint = CalculateBezierPoint(lifeRatio, startPoint.position, startOffset, targetPoint.position);

            // Sampling at a point that drifts with noiseMovement over time animates the noise.
            // PerlinNoise returns roughly 0 to 1, so each axis shifts by about 0 to noiseScale.
            Vector3 additionalNoise = this.CalculateNoiseOffset(curvePoint + (this.noiseMovement * (float)Time.timeSinceLevelLoadAsDouble)) * this.noiseScale;
            particles[i].position = curvePoint + additionalNoise + new Vector3(0, offsetStrengthCurveY.Evaluate(lifeRatio), 0) * offsetStrength;
        }

        particleSystem.SetParticles(particles, particleCount);
    }

    // Calculates a point on a quadratic Bezier curve
    Vector3 CalculateBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2)
    {
        float oneMinusT = 1f - t;
        float tSquared = t * t;
        // At t 0.5 the weights of the three points are 0.25, 0.5 and 0.25.
        return oneMinusT * oneMinusT * p0 + 2f * oneMinusT * t * p1 + tSquared * p2;
    }

    private Vector3 CalculateNoiseOffset(Vector3 position)
    {
        // Use different channels from Perlin Noise for x, y, and z offsets
        float offsetX = Mathf.PerlinNoise(position.x, position.y);
        float offsetY = Mathf.PerlinNoise(position.y, position.z);
        float offsetZ = Mathf.PerlinNoise(position.z, position.x);

        return new Vector3(offsetX, offsetY, offsetZ);
    }
}
