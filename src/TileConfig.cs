/*
 * Asset describing one kind of tile: prefab variants for its visual, base attribute factors, tag
 * flags, a description and a hover text key. Tile picks a prefab by its seed and reads
 * TileProperties for attribute base values.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "tileconfig")]
public class TileConfig : ScriptableObjectBaseClass
{
    /// <summary>
    /// Tile uses the first entry that matches an attribute, so later duplicates are ignored.
    /// </summary>
    [field: SerializeField, HideInInspector]
    public List<TileNaturalPropertyEntry> TileProperties { get; private set; } = new List<TileNaturalPropertyEntry>();

    [SerializeField, TextArea(3, 10)]
    private string description;

    [SerializeField]
    private List<GameObject> prefabs;

    [SerializeField, TranslationKey]
    private string hoverDescriptionKey;

    public string HoverDescriptionKey => hoverDescriptionKey;

    // Game Logic Dependant
    [field: SerializeField]
    public TileTag TileTagFlags { get; private set; } = TileTag.Solid;

    [SerializeField]
    public Color DebugColor;

    [System.Serializable]
    public class TileNaturalPropertyEntry
    {
        [field: SerializeField]
        public TileAttribute Attribute { get; set; }
        [field: SerializeField]
        public float Factor { get; set; }
    }

    public List<GameObject> Prefabs
    {
        get => prefabs;
        set => prefabs = value;
    }

    public GameObject RandomPrefab
    {
        // Unseeded and different on each call, unlike the seed-based choice in Tile. The integer
        // Random.Range excludes Count, so the list needs at least one prefab.
        get => Prefabs[Random.Range(0, Prefabs.Count)];
    }
}
