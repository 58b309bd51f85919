/*
 * Active picks between the two serialized tints and Icon sets the sprite, both on the object's
 * Image, which is fetched once and cached.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class RadialMenuIconButton : MonoBehaviour
{

    Image cached_Image;
    private Image Image => cached_Image ??= GetComponent<Image>();

    [SerializeField]
    private Color InactiveTint;
    [SerializeField]
    private Color ActiveTint;
    
    public bool Active
    {
        set => Image.color = value ? ActiveTint : InactiveTint;
    }
    
    public Sprite Icon
    {
        set => Image.sprite = value;
    }
    
    public string Tooltip
    {
        set
        {
        }
    }
}
