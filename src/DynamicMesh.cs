using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Gathers meshes, each placed with its own matrix, into one mesh with one submesh per material,
/// so all props of a tile are drawn as a single mesh.
/// </summary>
public class DynamicMesh
{
    private readonly string name;
    private readonly List<Vector3> vertices = new();
    private readonly List<Vector2> uvs = new();

    public DynamicMesh(string name)
    {
        this.name = name;
    }

    /// <summary>
    /// Triangle indices per material, in the order the materials first came in; submesh i of the
    /// built mesh belongs to the i-th key.
    /// </summary>
    public Dictionary<Material, List<int>> Submeshes { get; } = new();

    /// <summary>
    /// Submesh i of the mesh is drawn with materials[i]; submeshes without a material are left out,
    /// as a renderer would leave them undrawn.
    /// </summary>
    public void AppendMesh(Mesh mesh, Material[] materials, Matrix4x4 localToWorld)
    {
        var offset = vertices.Count;
        var meshVertices = mesh.vertices;
        var meshUvs = mesh.uv;
        for (var i = 0; i < meshVertices.Length; i++)
        {
            vertices.Add(localToWorld.MultiplyPoint3x4(meshVertices[i]));
            uvs.Add(i < meshUvs.Length ? meshUvs[i] : Vector2.zero);
        }

        for (var submesh = 0; submesh < mesh.subMeshCount && submesh < materials.Length; submesh++)
        {
            if (!Submeshes.TryGetValue(materials[submesh], out var triangles))
            {
                triangles = Submeshes[materials[submesh]] = new List<int>();
            }
            triangles.AddRange(mesh.GetTriangles(submesh).Select(index => index + offset));
        }
    }

    public Mesh ToMesh()
    {
        var mesh = new Mesh { name = name };
        mesh.vertices = vertices.ToArray();
        mesh.uv = uvs.ToArray();
        mesh.subMeshCount = Submeshes.Count;
        var submesh = 0;
        foreach (var triangles in Submeshes.Values)
        {
            mesh.SetTriangles(triangles.ToArray(), submesh++);
        }
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
        return mesh;
    }
}
