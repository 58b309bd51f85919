using UnityEngine;

/// <summary>
/// One wave on an object: after a delay it is lifted by the curve times the strength over the
/// duration, then the component removes itself. The lift is applied as a change each frame, so
/// waves on the same object add up and each takes back only its own part.
/// </summary>
public class TileWave : MonoBehaviour
{
    private float strength;
    private float duration;
    private AnimationCurve yCurve;
    private float timer;
    private float appliedOffset;

    public static void createFor(GameObject gameObject, float strength, float duration, AnimationCurve yCurve, float delay)
    {
        var tileWave = gameObject.AddComponent<TileWave>();
        tileWave.strength = strength;
        tileWave.duration = duration;
        tileWave.yCurve = yCurve;
        // The timer runs up from minus the delay, so the wave starts when it passes zero.
        tileWave.timer = -delay;
    }

    private void Update()
    {
        timer += Time.deltaTime;
        if (timer < 0)
        {
            return;
        }

        var percent = timer / duration;
        var offset = percent >= 1 ? 0 : yCurve.Evaluate(percent) * strength;
        transform.localPosition += Vector3.up * (offset - appliedOffset);
        appliedOffset = offset;

        if (percent >= 1)
        {
            Destroy(this);
        }
    }
}
