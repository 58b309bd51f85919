/*
 * Tile effect that scatters random prop groups over the top of a tile. It appends transformed
 * copies of their meshes to the tile's PropsMesh, which Tile clears before the effects run and
 * turns into a mesh afterwards. Placement uses the unseeded global Random, so props differ on
 * every refresh.
 */
using UnityEngine;

public class TilePropDistribution : MonoBehaviour, ITileEffect
{
    private Tile _tile;

    [SerializeField]
    private GameObject propCollectionPrefab = default;

    [SerializeField]
    private FloatVariableReference scaleFactor = default;

    [SerializeField]
    private FloatVariableReference scaleVariance = default;

    [SerializeField]
    private FloatVariableReference scaleVarianceY = default;

    [SerializeField]
    private FloatVariableReference amountMin = default;
    
    [SerializeField]
    private FloatVariableReference amountMax = default;
    
    [SerializeField]
    private float offsetY = default;

    [SerializeField]
    private FloatVariableReference boundFactor = default;

    public void Init(Tile tile)
    {
        _tile = tile;

        // Without a prefab the component removes itself and adds nothing.
        if (propCollectionPrefab == null)
        {
            Destroy(this);
            return;
        }

        var boundsBox = _tile.GetComponent<BoxCollider>();
        var max = boundsBox.center + boundsBox.size / 2;
        var min = boundsBox.center - boundsBox.size / 2;

        var amount = Random.Range(amountMin.Value, amountMax.Value);
        // The float amount is compared with an integer counter, so an amount of 2.3 places three
        // groups.
        for (var j = 0; j < amount; j++)
        {
            var groupIndex = Random.Range(0, propCollectionPrefab.transform.childCount);
            
            // Each iteration picks one child group of the collection and places every mesh under
            // it, skipping meshes that have no MeshRenderer.
            foreach (var propToPlace in propCollectionPrefab.transform.GetChild(groupIndex).gameObject.GetComponentsInChildren<MeshFilter>())
            {
                var meshRenderer = propToPlace.GetComponent<MeshRenderer>();
                if (meshRenderer)
                {
                    // x and z are drawn within the collider bounds and then scaled by boundFactor;
                    // y sits offsetY above the top of the bounds.
                    var position = new Vector3(Random.Range(min.x, max.x) * boundFactor.Value,
						max.y + offsetY,
						Random.Range(min.z, max.z) * boundFactor.Value);
							
                    // A variance of 0.2 gives a factor between 0.8 and 1.2. x and z share one
                    // factor, so props scale evenly across their footprint, and y gets its own
                    // factor.
                    var additionalScaleVariance = Random.Range(1 - scaleVariance.Value, 1 + scaleVariance.Value);
                    var additionalScaleVarianceY = Random.Range(1 - scaleVarianceY.Value, 1 + scaleVarianceY.Value);
                    var scale = new Vector3(scaleFactor.Value * additionalScaleVariance,
                        scaleFactor.Value * additionalScaleVarianceY, scaleFactor.Value * additionalScaleVariance);
							
                    var rotation = Quaternion.Euler(new Vector3(0f, Random.Range(0, 360), 0f));

                    var localToWorld = propToPlace.transform.localToWorldMatrix;
                    // The prop's own transform within the collection is applied first, then the
                    // placement transform.
                    localToWorld = Matrix4x4.TRS(position, rotation, scale) * localToWorld;

                    tile.PropsMesh.AppendMesh(propToPlace.sharedMesh, meshRenderer.sharedMaterials, localToWorld);
                }
            }
        }
    }


    public int Priority() => 0;

    public void OnBuildingPlaced()
    {
    }
}
