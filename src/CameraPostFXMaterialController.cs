/*
 * Copies each normalized zoom value published through GlobalEvents into the material's
 * _globalBlendValue float, subscribing in Start and unsubscribing in OnDestroy.
 */
using UnityEngine;

public class CameraPostFXMaterialController : MonoBehaviour
{
    [SerializeField] private Material material;

    void Start()
    {
        GlobalEvents.PublishNormalizedZoomValue += zoomChanged;
    }

    private void zoomChanged(float value)
    {
        material.SetFloat("_globalBlendValue", value);
    }

    private void OnDestroy()
    {
        GlobalEvents.PublishNormalizedZoomValue -= zoomChanged;
    }
}
