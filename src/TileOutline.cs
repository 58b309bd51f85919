using System.Linq;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draws a strip mesh along the border of a group of tiles from one sector, coloured by a one-row
/// texture with one pixel per resource and faded through the shader's _Opacity.
/// </summary>
[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
public class TileOutline : MonoBehaviour
{
    /// <summary>
    /// The eight surrounding offsets; a node with all eight present is interior and is dropped from
    /// the outline.
    /// </summary>
    static readonly Vector2Int[] N8Offsets = new[] {
        Vector2Int.right,
        Vector2Int.up,
        Vector2Int.left,
        Vector2Int.down,
        Vector2Int.right+Vector2Int.up,
        Vector2Int.right+Vector2Int.down,
        Vector2Int.left+Vector2Int.up,
        Vector2Int.left+Vector2Int.down,
    };

    /// <summary>
    /// Order is E, N, W, S, matching the direction numbers MarchOutline uses, so reordering changes
    /// how the march turns.
    /// </summary>
    static readonly Vector2Int[] N4Offsets = new [] {
        Vector2Int.right,
        Vector2Int.up,
        Vector2Int.left,
        Vector2Int.down
    };

    /// <summary>
    /// The four tiles around a node: a node at p touches tiles p, p+right, p+up and p+up+right.
    /// </summary>
    static readonly Vector2Int[] QuadTiles = new[] {
        new Vector2Int(0,0),
        new Vector2Int(1,0),
        new Vector2Int(0,1),
        new Vector2Int(1,1)
    };

    /// <summary>
    /// Half the strip thickness; each outline point is pushed this far to both sides.
    /// </summary>
    const float width = 0.1f;
    
    Texture2D OutlineTex;
    Mesh OutlineMesh;

    MeshFilter cached_MeshFilter;
    MeshRenderer cached_MeshRenderer;
    MeshFilter MeshFilter => cached_MeshFilter ??= GetComponent<MeshFilter>();
    MeshRenderer MeshRenderer => cached_MeshRenderer ??= GetComponent<MeshRenderer>();

    [SerializeField] ResourceIconMapping mapping;
    IReadOnlyList<Resource> resources;
    public IReadOnlyList<Resource> Resources
    {
        get => resources;
        set => SetResources(value);
    }

    /// <summary>
    /// The previous texture is destroyed before a new one is built, so repeated calls do not leak
    /// textures.
    /// </summary>
    void SetResources(IReadOnlyList<Resource> resources)
    {
        this.resources = resources;
        //Destroy current texture
        if(OutlineTex != null)
            Destroy(OutlineTex);
        //Don't show if there are no resources
        MeshRenderer.enabled = resources != null && resources.Count > 0;
        //If no resources were given, return early (nothing will render)
        if(resources == null || resources.Count == 0)
            return;
        //If some resources were given, create a texture and set it as the shader property
        OutlineTex = new Texture2D(resources.Count,1)
        {
            filterMode = FilterMode.Point,
            wrapMode = TextureWrapMode.Clamp,
        };
        // Pixel i holds the colour of resource i, so with three resources the texture is 3x1 and
        // Point filtering keeps the colours as hard bands.
        for (int i = 0; i < resources.Count; i++)
        {
            var color = mapping[resources[i]].color;
            OutlineTex.SetPixel(i,0,color);
        }
        OutlineTex.Apply();
        // Reading material creates a per-renderer instance, so this tint applies only to this
        // outline.
        MeshRenderer.material.SetTexture("_MainTex",OutlineTex);
    }
    
    IReadOnlyList<Tile> tiles;
    public IReadOnlyList<Tile> Tiles
    {
        get => tiles;
        set => SetTiles(value);
    }
    public float Opacity { set => SetOpacity(value); }

    void SetOpacity(float opacity)
    {
        MeshRenderer.material.SetFloat("_Opacity",opacity);
    }
    
    /// <summary>
    /// Rebuilds the whole mesh; null or empty input leaves the filter without a mesh.
    /// </summary>
    void SetTiles(IReadOnlyList<Tile> value)
    {
        MeshFilter.mesh = null;
        tiles = value;
        if (tiles == null || tiles.Count == 0)
            return;
        
        // All tiles must share one sector because a single sector converts every node to world
        // space.
        var sectors = tiles.Select(tile => tile.Sector).Distinct().ToList();
        if(sectors.Count() > 1)
            throw new System.ArgumentException("Tiles cannot come from multiple sectors");
        var sector = sectors.First();
        
        
        //Make node dictionary and tile dictionary
        var nodeDict = new Dictionary<Vector2Int,Node>();
        var tileDict = new Dictionary<Vector2Int,Tile>();
        foreach (var tile in tiles)
        {
            // Add throws if two tiles share a grid position.
            tileDict.Add(tile.GridPosition,tile);
            foreach (var qtOffset in QuadTiles)
            {
                // Subtracting the offsets gives every node that has this tile among its four
                // corners, so a single tile makes four nodes around it.
                var position = tile.GridPosition - qtOffset;
                if (! nodeDict.ContainsKey(position))
                    nodeDict.Add(position,new Node(position,tiles));
            }
        }
        //Remove all Node-positions where all 8 neigbours exist as nodes (i.e. remove all internal nodes)
        foreach (var node in nodeDict.Values.Where(node => N8Offsets
                     .Select(offset => node.position + offset)
                     .Where(pos => nodeDict.ContainsKey(pos)).Count()==8).ToArray())
        {
            nodeDict.Remove(node.position);
        }
        // Neighbours are limited to E/N/W/S so the march follows the border edge by edge.
        foreach (var node in nodeDict.Values)
        {
            node.neighbours = N4Offsets
                .Select(offset => node.position + offset)
                .Where(pos => nodeDict.ContainsKey(pos)).ToArray();
        }

        var Vertices = new List<Vector3>();
        var Triangles = new List<int>();
        var UV = new List<Vector2>();
        var UV1 = new List<Vector2>();
        
        // Each pass peels off one closed border loop, so separate groups or holes each get their
        // own strip until no nodes remain.
        while(nodeDict.Count > 0)
        {
            //Generate the outline
            var outline = GenerateOutline(sector, nodeDict, out var UsedNodes);
            //If the outline is too small, break to stop generating
            if(outline.Count < 2)
                break;
            
            
            //Generate a subsection of the mesh
            GenerateMesh(outline.ToArray(), out var ForVertices, out var ForTriangles, out var ForUV, out var ForUV1);
            // Triangle indices of each strip are local, so they are shifted by the vertices
            // already collected.
            int vOffset = Vertices.Count;
            Vertices.AddRange(ForVertices);
            Triangles.AddRange(ForTriangles.Select(t => t + vOffset));
            UV.AddRange(ForUV);
            UV1.AddRange(ForUV1);

            //Remove all nodes from the current outline
            foreach (var pos in UsedNodes)
            {
                nodeDict.Remove(pos);
            }
            //Update the node grid for all remaining nodes
            foreach (var node in nodeDict.Values)
            {
                // Neighbour lists are rebuilt because removed nodes must no longer count, which
                // changes which node MarchOutline starts from.
                node.neighbours = N4Offsets
                    .Select(offset => node.position + offset)
                    .Where(pos => nodeDict.ContainsKey(pos)).ToArray();
            }
        }
        
        
        //Generate mesh
        //Make new mesh if none already exists
        if (OutlineMesh == null)
            OutlineMesh = new Mesh()
            {
                name = "Outline",
            };
        //Clear it to avoid errors
        OutlineMesh.Clear();
        //Set the new vertices, UVs, and faces
        OutlineMesh.vertices = Vertices.ToArray();
        OutlineMesh.triangles = Triangles.ToArray();
        OutlineMesh.uv = UV.ToArray();
        OutlineMesh.uv2 = UV1.ToArray();
        //Set the new mesh
        MeshFilter.mesh = OutlineMesh;
    }

    /// <summary>
    /// Converts the longest marched loop into world points; a node whose corner tiles differ in
    /// height contributes two points so the strip climbs the step.
    /// </summary>
    List<Vector3> GenerateOutline(PlanetSector sector, Dictionary<Vector2Int, Node> nodeDict, out HashSet<Vector2Int> usedNodes)
    {
        //March once from each of the 4 start directions and keep the longest outline
        var bestoutline = Enumerable.Range(0,4)
            .Select(i => MarchOutline(nodeDict,i))
            .OrderByDescending(outline => outline.Count).First();

        var line = new List<Vector3>();
        
        //Add each node once, or twice where its height changes
        for(int i = 0; i < bestoutline.Count-1; i++)
        {
            var node = bestoutline[i];
            Vector3 A = NodeGridToWorld(sector,node.position,node.MinHeight);
            Vector3 B = NodeGridToWorld(sector,node.position,node.MaxHeight);
            var nextNode = bestoutline[i+1];
            if(node.MinHeight == node.MaxHeight)
                line.Add(A);
            else if(nextNode.MaxHeight == node.MaxHeight || nextNode.MinHeight == node.MaxHeight)
            {
                line.Add(A);
                line.Add(B);
            }
            else
            {
                line.Add(B);
                line.Add(A);
            }
        }
        
        usedNodes = new HashSet<Vector2Int>();
        foreach (var node in bestoutline)
        {
            usedNodes.Add(node.position);
        }
        return line;
    }
    
    /// <summary>
    /// Builds a closed ribbon: each point gets an outer and inner vertex, and index Line.Length
    /// repeats point 0 so the UVs can run from 0 to the full length at the seam.
    /// </summary>
    void GenerateMesh(Vector3[] Line, out Vector3[] Vertices, out int[] Triangles, out Vector2[] UV, out Vector2[] UV1)
    {
        Vertices = new Vector3[(Line.Length+1)*2];
        UV = new Vector2[(Line.Length+1)*2];
        UV1 = new Vector2[(Line.Length+1)*2];
        Triangles = new int[Line.Length*6];
        float[] Distance = new float[Line.Length+1];

        for(int i = 1; i <= Line.Length; i++)
        {
            // The wrap-around modulo makes Distance[Line.Length] the full loop perimeter including
            // the closing segment.
            float dist = (Line[i-1]-Line[i%Line.Length]).magnitude;
            Distance[i] = Distance[i-1] + dist;
        }

        for(int i = 0; i <= Line.Length; i++)
        {
            var Previous = Line[(i+Line.Length-1)%Line.Length];
            var Current = Line[i%Line.Length];
            var Next = Line[(i+1)%Line.Length];
            // Previous -> Current -> Next
            var previous2Current = (Current-Previous).normalized;
            var current2Next = (Next-Current).normalized;

            Vector3 Normal;
            //If both directions are horizontal
            if(previous2Current.y == 0 && current2Next.y == 0)
            {
                //The normal is the cross product of the up and travel direction
                Normal = (Vector3.Cross(previous2Current,Vector3.up).normalized + Vector3.Cross(current2Next,Vector3.up).normalized)/2;
                // Scaling so the larger of x and z is 1 keeps the strip width at corners; a
                // diagonal average (0.707, 0.707) becomes (1, 1).
                Normal /= Mathf.Max(Mathf.Abs(Normal.x),Mathf.Abs(Normal.z));
            }
                
            //Otherwise, if there is some height difference
            else
            {
                //If one of them is pointing down, reverse them (because we only care about them being upwards components, we dont need the direction)
                if(previous2Current.y < 0)
                    previous2Current = new Vector3(previous2Current.x,-previous2Current.y,previous2Current.z);
                if(current2Next.y < 0)
                    current2Next = new Vector3(current2Next.x,-current2Next.y,current2Next.z);
                
                //if the direction is up (the corner is pointing up)
                if (previous2Current.y > 0)
                {
                    //the normal is the second vector crossed with the first
                    Normal = Vector3.Cross(current2Next,previous2Current).normalized;
                }
                //if the it is down (if the corner is pointing down)
                else
                {
                    //the normal is the first vector crossed with the second
                    Normal = Vector3.Cross(previous2Current,current2Next).normalized;
                }
            }
            

                

            Vertices[i*2]     = Current + Normal * width;
            Vertices[i*2 + 1] = Current - Normal * width;
            // V is scaled to a whole number of repeats: a perimeter of 7.4 maps to 0..7, so a
            // repeating pattern tiles evenly without a seam jump.
            float uv = Distance[i] / Distance[Distance.Length - 1] * Mathf.Floor(Distance[Distance.Length-1]);
            UV[i*2] = new Vector2(0, uv);
            UV[i*2 + 1] = new Vector2(1, uv);
            // The second UV set is the normalised position along the loop, 0 to 1.
            UV1[i*2] = new Vector2(0, Distance[i] / Distance[Distance.Length - 1]);
            UV1[i*2 + 1] = new Vector2(1, Distance[i] / Distance[Distance.Length - 1]);
            if(i < Line.Length)
            {
                // Two triangles join the vertex pair at i with the pair at i+1; the modulo is a
                // safeguard since i+1 never exceeds Line.Length.
                Triangles[i*6] = (i*2)%Vertices.Length;
                Triangles[i*6 + 1] = (i*2 + 3)%Vertices.Length;
                Triangles[i*6 + 2] = (i*2 + 1)%Vertices.Length;
                Triangles[i*6 + 3] = (i*2)%Vertices.Length;
                Triangles[i*6 + 4] = (i*2 + 2)%Vertices.Length;
                Triangles[i*6 + 5] = (i*2 + 3)%Vertices.Length;
            }
        }
    }

    Vector3 NodeGridToWorld(PlanetSector sector, Vector2Int gridPosition, float height)
        => sector.GridToWorldPos(gridPosition, height) + (Vector3.one)._x0z();

    class Node
    {
        public Tile[] quadTiles;
        public Tile[] quadTilesOutline;
        /// <summary>
        /// The lowest and highest of the node's tiles; every node is made from one of its corner
        /// tiles, so the set is never empty.
        /// </summary>
        public float MinHeight => quadTilesOutline.Min(t => t?.NormalizedHeight ?? 1);
        public float MaxHeight => quadTilesOutline.Max(t => t?.NormalizedHeight ?? 0);
        public Vector2Int position;
        public Vector2Int[] neighbours;
        public bool solid;

        public Node(Vector2Int position, IReadOnlyList<Tile> tiles)
        {
            // Only tiles in the given set count, so the corners where the group ends are left
            // empty.
            quadTiles = QuadTiles.Select(qt => tiles.FirstOrDefault(tile => qt + position == tile.GridPosition)).Where(t => t != null).ToArray();
            quadTilesOutline = quadTiles;
            this.position = position;
        }
    }

    //0 = E
    //1 = N
    //2 = W
    //3 = S
    List<Node> MarchOutline(Dictionary<Vector2Int, Node> dict, int startDirection)
    {
        //Start at the first node with fewer than 4 direct neighbours
        var node = dict.Values.First(node => node.neighbours.Length < 4);
        int direction = startDirection;
        var outline = new List<Node>() { node };
        do
        {
            //Turn back by one direction
            direction += 3;
            direction %= 4;
            // Five tries cover all four directions; a node with no neighbours ends the march
            // early.
            for(int i = 0; i <= 4; i++)
            {
                //The offset from the current node
                var offset = N4Offsets[direction];
                //The position of the selected node
                var pos = node.position + offset;
                //Select the node at the selected position if it exists, otherwise try the next direction
                if(dict.ContainsKey(pos))
                {
                    node = dict[pos];
                    break;
                }
                direction++;
                direction %= 4;
                if(i == 4)
                    return outline;
            }
            outline.Add(node);
        } while(node != outline[0]);
        
        return outline;
    }
}
