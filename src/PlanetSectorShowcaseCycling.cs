/*
 * Pressing N cycles a TileGenerator through a serialized list of sector generators. Each step
 * destroys the scene roots placed after this object, swaps in the next generator and regenerates
 * with no modifiers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlanetSectorShowcaseCycling : MonoBehaviour
{
	[SerializeField]
	private TileGenerator generator;

	private int index;

	[field: SerializeField]
	private PipelinedScriptableWorldGenerator[] Sectors { get; set; }

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.N))
		{
			SpawnNext();
		}
	}

	private void CleanUpBigObjects()
	{
		// Roots whose sibling index is greater than this object's count as generated content.
		// Roots before it, and this object itself, stay.
		List<GameObject> laterRoots = (from go in base.gameObject.scene.GetRootGameObjects()
			where go.transform.GetSiblingIndex() > base.transform.GetSiblingIndex()
			select go).ToList();
		while (laterRoots.Count > 0)
		{
			Object.Destroy(laterRoots[0]);
			laterRoots.RemoveAt(0);
		}
	}

	public void SpawnNext()
	{
		CleanUpBigObjects();
		// index starts at 0 and is incremented first, so the first press picks Sectors[1]. With
		// three sectors, presses pick 1, 2, 0, 1 and so on.
		generator.worldGenerator = Sectors[++index % Sectors.Length];
		generator.generate(new List<SectorGenerationModifier>());
	}
}
