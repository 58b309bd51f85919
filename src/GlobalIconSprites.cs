/*
 * Asset that hands out shared icon sprites, chiefly the plain or outlined sprite for a resource
 * looked up in its ResourceIconMapping.
 */
using UnityEngine;
using TMPro;

[CreateAssetMenu(menuName = "GlobalIconSprites")]
public class GlobalIconSprites : ScriptableObject
{
    [SerializeField] private ResourceIconMapping resourceIconMapping;

    [SerializeField] private Sprite defenseMissileIcon;
    [SerializeField] private Sprite timeIcon;

    public ResourceIconMapping ResourceIconMapping { get { return resourceIconMapping; } }
    public Sprite DefenseMissileIcon { get { return defenseMissileIcon; } }
    public Sprite TimeIcon { get { return timeIcon; } }

    public Sprite SpriteForRessource(Resource ressource, bool outlined = false)
    {
        // Both variants come from the same mapping entry; outlined only chooses which of its two
        // sprite fields is returned.
        ResourceIconMapping.ResourceIcon ressourceIcon = resourceIconMapping[ressource];
        if (!outlined)
        {
            return ressourceIcon.sprite;
        }
        else
        {
            return ressourceIcon.sprite_Outlined;
        }
    }
}
