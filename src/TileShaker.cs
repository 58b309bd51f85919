/*
 * Shakes an object for a configured time by inserting a temporary parent and moving that parent.
 * createFor reparents the object under it and attaches the shaker, and Update offsets it each
 * frame from curves and Perlin noise. When time runs out, Update restores the parent's position,
 * returns the object to its original parent and destroys the temporary one.
 */
using UnityEngine;

public class TileShaker : MonoBehaviour
{
    private TileShakerConfig config;
    private float strength;
    private float _timer;
    private bool initDone;
    private Vector3 originalPosition;
    private Transform originalParent;
    private Transform originalGameObject;
    private float randomShift;
    private float randomSpeed;
    private static readonly System.Random random = new System.Random();

    public static void createFor(GameObject gameObject, float strength, TileShakerConfig config)
    {
        var originalParent = gameObject.transform.parent;
        var newParent = new GameObject();
        newParent.transform.SetParent(originalParent);

        // worldPositionStays keeps the object where it is while it moves under the new parent.
        gameObject.transform.SetParent(newParent.transform, true);
        var tileShaker = newParent.AddComponent<TileShaker>();
        tileShaker.init(strength, config, originalParent, gameObject.transform);
    }

    private void init(float strength, TileShakerConfig tileShakerConfig, Transform originalParent, Transform originalGameObject)
    {
        this.config = tileShakerConfig;
        this.strength = strength;
        _timer = 0;
        originalPosition = transform.localPosition;
        this.originalParent = originalParent;
        this.originalGameObject = originalGameObject;
        // A noise offset and a speed factor for each instance, drawn with bounds 0–1 and 0.9–1.1
        // from the shared generator, keep simultaneous shakers out of step.
        randomShift = MathHelper.nextDoubleRandom(random, 0, 1);
        randomSpeed = MathHelper.nextDoubleRandom(random, 0.9f, 1.1f);
        initDone = true;
    }

    void Update()
    {
        if (!initDone)
            return;
        if (_timer >= config.ShakeDuration)
        {
            transform.localPosition = originalPosition;
            originalGameObject.SetParent(originalParent);
            Destroy(gameObject);
        }

        var percent = _timer / config.ShakeDuration;

        var currentStrength = strength * config.ShakeStrengthCurve.Evaluate(percent);
        // With ShakeSpeed above 1, ShakerPattern is sampled faster than the elapsed fraction, with
        // up to ±10% variation per instance.
        var xDisplace = config.ShakerPattern.Evaluate(percent * config.ShakeSpeed * randomSpeed);

        // x and z sample the noise at different offsets, so the two axes wander independently; y
        // never moves.
        var xNoise = MathHelper.mapValue(0, 1,
            Mathf.PerlinNoise((randomShift) + _timer * config.NoiseSpeed,
                (randomShift + 0.5f) + _timer * config.NoiseSpeed), -config.NoiseScale, config.NoiseScale);
        var zNoise = MathHelper.mapValue(0, 1,
            Mathf.PerlinNoise((0.1f + randomShift) + _timer * config.NoiseSpeed,
                (0.1f + randomShift + 0.3f) + _timer * config.NoiseSpeed), -config.NoiseScale, config.NoiseScale);

        transform.localPosition = originalPosition + new Vector3(xDisplace * xNoise * currentStrength, 0, xDisplace * zNoise * currentStrength) * config.Multiplier;
        _timer += Time.deltaTime;
    }
}
