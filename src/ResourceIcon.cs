/*
 * Displays a resource's sprite and color on the attached Image, looked up in a mapping asset.
 * Setting Resource or Outlined re-applies the plain or outlined sprite and the color at once.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ResourceIcon : MonoBehaviour {
  [SerializeField] private Resource resource;
  [SerializeField] private ResourceIconMapping mapping;
  [SerializeField] private bool outlined;
  private Image m_Image;

  public Resource Resource {
    get => resource;
    set {
      resource = value;
      Refresh();
    }
  }

  public bool Outlined {
    get => outlined;
    set {
      outlined = value;
      Refresh();
    }
  }

  public Color Color => mapping[resource].color;

  /// <summary>
  /// Caches the Image on first use. Unity's null check also fetches it again if the cached
  /// component was destroyed.
  /// </summary>
  private Image Image => m_Image = m_Image != null ? m_Image : GetComponent<Image>();

  private void Refresh() {
    ResourceIconMapping.ResourceIcon icon = mapping[resource];
    Image.sprite = outlined ? icon.sprite_Outlined : icon.sprite;
    Image.color = icon.color;
  }
}
