/*
 * An asset holding an array of sprites, which can be created from the asset menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Icons")]
public class IconSet : ScriptableObject
{
    public Sprite[] Icons;
}
