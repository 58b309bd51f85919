/*
 * Fades the CanvasGroup's alpha along a curve in unscaled time: fadeIn or fadeOut sets the start
 * position and callback, and Update moves the position each frame until an end is reached, then
 * invokes the callback once.
 */
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class CanvasGroupFadeInOut : MonoBehaviour
{
    public delegate void FadeCallback();

    [SerializeField] private AnimationCurve fadeCurve;

    [SerializeField] private float fadeDuration;

    /// <summary>
    /// Progress along the curve from 0 to 1; it can step slightly past either end on the last
    /// frame.
    /// </summary>
    private float fadePosition;

    private CanvasGroup canvasGroup;

    private FadeCallback callback;

    private enum State
    {
        fadein,
        fadeout,
        done
    }

    private State state = State.done;
    private void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();   
    }

    public void fadeIn(FadeCallback c)
    {
        fadePosition = 0f;
        state = State.fadein;
        callback = c;
    }

    public void fadeOut(FadeCallback c)
    {
        state = State.fadeout;
        fadePosition = 1f;
        callback = c;
    }

    private void Update()
    {
        if (state == State.fadeout)
            fadePosition -= (1f / fadeDuration) * Time.unscaledDeltaTime;

        else if (state == State.fadein)
            fadePosition += (1f / fadeDuration) * Time.unscaledDeltaTime;

        if (state != State.done)
        {
            if (fadePosition <= 0 || fadePosition >= 1)
            {
                state = State.done;
                callback();
            }
        }

            // This runs even when done, so alpha keeps the curve's value at the last position.
            canvasGroup.alpha = fadeCurve.Evaluate(fadePosition);
    }
}
