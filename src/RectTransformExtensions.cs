using UnityEngine;

public static class RectTransformExtensions
{
    /// <summary>
    /// The rect in world space, from its bottom-left to its top-right corner.
    /// </summary>
    public static Rect GetWorldRect(this RectTransform rectTransform)
    {
        Vector2 min = rectTransform.TransformPoint(rectTransform.rect.min);
        Vector2 max = rectTransform.TransformPoint(rectTransform.rect.max);
        return new Rect(min, max - min);
    }
}
