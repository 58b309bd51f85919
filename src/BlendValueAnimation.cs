/*
 * Each frame, samples the curve at elapsed time times speed and sets the result as the renderer's
 * "_blendValue" shader float.
 */
using UnityEngine;

public class BlendValueAnimation : MonoBehaviour
{
    [SerializeField] private AnimationCurve blendValueAnimationCurve;
    [SerializeField] private float speed = 1f;
    [SerializeField] private Renderer renderer;

    void Start()
    {
        
    }

    void Update()
    {
        MaterialPropertyBlock mtlProp = new MaterialPropertyBlock();
        mtlProp.SetFloat("_blendValue", blendValueAnimationCurve.Evaluate(Time.time * speed));

        // Index 0 applies the block only to the renderer's first material slot.
        renderer.SetPropertyBlock(mtlProp, 0);
    }
}
