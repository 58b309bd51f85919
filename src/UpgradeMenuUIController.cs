/*
 * Builds the upgrade menu from PermUpgrades.GetAvailable and recreates every entry on enable and
 * after each click. Entries are chained for left and right navigation in list order. A click
 * unlocks the upgrade if it can still be unlocked, then rebuilds the menu and selects the first
 * entry.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

public class UpgradeMenuUIController : MonoBehaviour
{
    [SerializeField] private Transform menuEntriesRoot;
    [SerializeField] private UpgradeMenuEntryUIController menuEntryPrefab;
    private readonly List<UpgradeMenuEntryUIController> entries = new List<UpgradeMenuEntryUIController>();

    private void RefreshEntries()
    {
        //Remove Current Displayed Entries
        while (entries.Count > 0)
        {
            Destroy(entries[0].gameObject);
            entries.RemoveAt(0);
        }

        foreach (var node in PermUpgrades.GetAvailable())
        {
            var newEntry = Instantiate(menuEntryPrefab, menuEntriesRoot);
            newEntry.Node = node;
            newEntry.OnNodeClicked = OnNodeClicked;

            entries.Add(newEntry);
        }

        for (int i = 0; i < entries.Count; i++)
        {
            // The implicit conversion passes each neighbour's button; e.g. with three entries, the
            // first gets a null Previous and the last a null Next.
            entries[i].Next = i + 1 < entries.Count ? entries[i + 1] : null;
            entries[i].Previous = i - 1 >= 0 ? entries[i - 1] : null;
        }
    }

    private void OnNodeClicked(PermUpgrades.Upgrade node)
    {
        // CanUnlock is checked again here, although only unlockable entries forward clicks.
        if (node.CanUnlock)
        {
            PermUpgrades.Unlock(node);
        }

        RefreshEntries();
        SelectFirst();
    }

    private void OnEnable() => RefreshEntries();

    /// <summary>
    /// Selects nothing when no upgrades are available, e.g. after buying the last one.
    /// </summary>
    public void SelectFirst() => EventSystem.current.SetSelectedGameObject(entries.FirstOrDefault()?.gameObject);

}
