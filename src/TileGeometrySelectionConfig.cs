/*
 * Asset that sorts a prefab's child meshes into geometry options by name. compute keeps renderers
 * whose names contain baseName and reads a height band and a position type from markers in each
 * name. getForNormalizedHeight returns every mesh whose band contains the clamped height and whose
 * type matches, and throws if none do.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

[CreateAssetMenu(menuName = "game/tilegeometryselectionconfig")]
public class TileGeometrySelectionConfig : ScriptableObject
{
    [SerializeField]
    private List<Option> options = default;

    [SerializeField]
    private string baseName = default;

    [SerializeField]
    private GameObject prefabWithMeshes = default;

    private void compute()
    {
        options = new List<Option>();
        foreach (var meshRenderer in prefabWithMeshes.GetComponentsInChildren<MeshRenderer>())
        {
            if (meshRenderer.name.Contains(baseName))
            {
                var option = new Option
                {
                    Mesh = meshRenderer.GetComponent<MeshFilter>().sharedMesh,
                    HeightRange = computeHeightRange(meshRenderer.name),
                    Type = computeType(meshRenderer.name),
                };
                options.Add(option);
            }
        }
    }

    private Vector2 computeHeightRange(string mName)
    {
        // Bands overlap and their bounds are inclusive: height 0.6 matches both _1. and _2., and
        // 0.25 matches both _0. and _1. A name without any marker throws.
        if (mName.Contains("_0."))
            return new Vector2(0, 0.25f);
        if (mName.Contains("_1."))
            return new Vector2(0.25f, 1);
        if (mName.Contains("_2."))
            return new Vector2(0.5f, 1);
        throw new Exception("Name not in pattern: " + mName);
    }

    private GeometryType computeType(string mName)
    {
        // Markers are checked in this order, so a name containing two of them takes the first; a
        // name with none throws.
        if (mName.Contains("_edge"))
            return GeometryType.Edge;
        if (mName.Contains("_cornerleft"))
            return GeometryType.CornerLeft;
        if (mName.Contains("_cornerright"))
            return GeometryType.CornerRight;
        if (mName.Contains("_balcony"))
            return GeometryType.Balcony;
        if (mName.Contains("_inner"))
            return GeometryType.Inner;

        throw new Exception("Name not in pattern: " + mName);
    }

    public List<Mesh> getForNormalizedHeight(float height, GeometryType type)
    {
        var matches = new List<Mesh>();

        // Clamping moves heights below 0 to 0 and above 1 to 1, so they still fall inside a band.
        height = Mathf.Clamp01(height);

        foreach (var option in options)
            if (option.HeightRange.x <= height && height <= option.HeightRange.y && option.Type == type)
                matches.Add(option.Mesh);

        // Throwing here lets callers index the result without checking for an empty list.
        if (matches.Count == 0)
            throw new Exception("No Tile geometry found for height " + height + " and type " + type);
            
        return matches;
    }

    [Serializable]
    public class Option
    {
        [SerializeField]
        private Mesh mesh;

        [SerializeField]
        private Vector2 heightRange;

        [SerializeField]
        private GeometryType type;

        public Mesh Mesh { get => mesh; set => mesh = value; }
        public Vector2 HeightRange { get => heightRange; set => heightRange = value; }
        public GeometryType Type { get => type; set => type = value; }
    }

    public List<Option> Options => options;

    public enum GeometryType
    {
        Edge,
        CornerLeft,
        CornerRight,
        Inner,
        Balcony
    }
}
