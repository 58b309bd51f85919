using System.Collections;
using UnityEngine;

/// <summary>
/// Stands for a panel's animation clip (the engine's Animator): its events call
/// TextAnimation.animateText for each step in turn, each once the one before has been typed and
/// held, then TriggerFinish. Plays when the panel is enabled, stops when it is disabled.
/// </summary>
public class TextAnimationClip : MonoBehaviour
{
    public TextAnimation target;
    public int[] steps;
    public float holdAfterEntry = 1f;

    private void OnEnable()
    {
        StartCoroutine(Play());
    }

    private IEnumerator Play()
    {
        foreach (int step in steps)
        {
            target.animateText(step);
            // The entry is typing while TextAnimation holds it as its current entry.
            yield return new WaitUntil(() => SceneBuild.Get(target, "_currentEntry") == null);
            yield return new WaitForSeconds(holdAfterEntry);
        }
        target.TriggerFinish();
    }
}
