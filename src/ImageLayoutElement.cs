/*
 * Acts as a layout element that keeps the image's aspect ratio. The height it asks for is the
 * current rect width scaled by the sprite texture's height-to-width ratio; the other sizes come
 * from serialized values.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image), typeof(RectTransform))]
public class ImageLayoutElement : MonoBehaviour, ILayoutElement {
    [field: SerializeField] public float minWidth { get; private set; }
    [field: SerializeField] public float minHeight { get; private set; }
    [field: SerializeField] public float preferredWidth { get; private set; }
    public float preferredHeight { get; private set; }
    [field: SerializeField] public float flexibleWidth { get; private set; }
    [field: SerializeField] public float flexibleHeight { get; private set; }
    /// <summary>
    /// Outranks layout elements with a lower priority on the same object, so these sizes are the
    /// ones used.
    /// </summary>
    public int layoutPriority => 100;

    RectTransform cached_rectTransform;
    RectTransform RectTransform => cached_rectTransform ?? (cached_rectTransform = GetComponent<RectTransform>());
    Image cached_Image;
    Image Image => cached_Image ?? (cached_Image = GetComponent<Image>());


    public void CalculateLayoutInputHorizontal() { }

    public void CalculateLayoutInputVertical() {
        // A 200-wide rect with a 512 by 256 texture gets a height of 100. The Image must have a
        // sprite assigned when layout runs.
        preferredHeight = RectTransform.rect.width * Image.sprite.texture.height / Image.sprite.texture.width;
    }
}
