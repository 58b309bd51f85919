/*
 * Lets a RawImage take part in Unity UI layout, with a preferred height that keeps its texture's
 * aspect ratio at the rect's current width. Widths and flexible values come from serialized
 * fields. A priority of 100 makes these values win over lower-priority layout elements on the same
 * object.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RawImage), typeof(RectTransform))]
public class RawImageLayoutElement : MonoBehaviour, ILayoutElement {
  private RectTransform cached_rectTransform;
  private RawImage cached_Image;

  [field: SerializeField] public float minWidth { get; private set; } = 0;

  [field: SerializeField] public float minHeight { get; private set; } = 0;

  [field: SerializeField] public float preferredWidth { get; private set; }

  public float preferredHeight { get; private set; }
  [field: SerializeField] public float flexibleWidth { get; private set; }

  [field: SerializeField] public float flexibleHeight { get; private set; }

  public int layoutPriority => 100;

  /// <summary>
  /// Both components are fetched on first use and cached.
  /// </summary>
  private RectTransform RectTransform =>
    cached_rectTransform ??= GetComponent<RectTransform>();

  private RawImage Image => cached_Image ??= GetComponent<RawImage>();

  public void CalculateLayoutInputHorizontal() {
  }

  public void CalculateLayoutInputVertical() {
    // The ratio is height over width, or 0 with no texture, which makes the preferred height 0.
    // For example, a 200x100 texture in a 300-wide rect prefers a height of 150.
    float ratio = Image.texture != null ? (float) Image.texture.height / Image.texture.width : 0;
    preferredHeight = RectTransform.rect.width * ratio;
  }
}
