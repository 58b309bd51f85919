/*
 * Eases the depth-of-field aperture in the sibling Volume's profile toward a curve-mapped target.
 * The target is mapping.evaluate of the last value passed to setValue.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

[RequireComponent(typeof(Volume))]
public class CameraApertureControl : MonoBehaviour
{
    private DepthOfField _dofComponent;
    [SerializeField] private AnimationCurveMapperModule mapping;
    [SerializeField] private SmoothFloatMovement smoothChanges;
    
    private float _value = 0;
    
    public void setValue(float value)
    {
        _value = value;
    }

    void Start()
    {
        var volume = GetComponent<Volume>();
        volume.profile.TryGet(out _dofComponent);
    }

    void Update()
    {
        // The current aperture is read back each frame, so smoothing always starts from wherever
        // the aperture is now.
        _dofComponent.aperture.value =
            smoothChanges.nextValue(_dofComponent.aperture.value, mapping.evaluate(_value));
    }
}
