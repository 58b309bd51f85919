/*
 * Keeps a UI RectTransform over a world-space object. Every frame it projects the object's
 * position plus Offset through the main camera into screen space and moves the RectTransform
 * there.
 */
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class PinScreenspaceToWorldspaceObject : MonoBehaviour
{
    [SerializeField] private Transform worldSpaceObject = null;
    [SerializeField] private Vector3 Offset;

    private RectTransform _rt = null;
    private Camera _cam = null;

    private void Start()
    {
    }

    public void init(Transform obj)
    {
        worldSpaceObject = obj;
        // Positions the element immediately, so it is placed before the next Update.
        setPosition();
    }

    private void Update()
    {
        setPosition();
    }

    private void setPosition()
    {
        if (worldSpaceObject == null)
        {
            return;
        }
        if (_rt == null)
        {
            _rt = GetComponent<RectTransform>();
        }
        if (_cam == null)
        {
            _cam = Camera.main;
        }

        _rt.position = _cam.WorldToScreenPoint(worldSpaceObject.transform.position + Offset);
    }
}
