/*
 * Exposes the MeshRenderer assigned in the Inspector through a read-only property.
 */
using UnityEngine;

public class TileMainMeshProvider : MonoBehaviour
{
	[SerializeField]
	private MeshRenderer meshRenderer;

	public MeshRenderer MeshRenderer => meshRenderer;
}
