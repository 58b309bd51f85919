/*
 * Asset listing research items in order, with a description translated on each read; the order
 * decides which item getFirstAvailableItem returns.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "game/research/group")]
public class ResearchableItemGroup : ScriptableObjectBaseClass
{
    [SerializeField]
    private string visibleDescription;
    public string VisibleDescription => visibleDescription.Translate();

    [SerializeField]
    private List<ResearchableItem> items;
    public List<ResearchableItem> Items => items;
}
