/*
 * Lists each upgrade that PermUpgrades reports as available, as a button cloned from a template.
 * The list is rebuilt whenever the menu is enabled and after every unlock. Each frame, every
 * button's interactable state follows CanUnlock, so it tracks changes while the menu stays open.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PermUpgradeMenu : MonoBehaviour {
  [SerializeField] private Button buttonTemplate;
  private readonly List<(PermUpgrades.Upgrade, Button)> buttonInstances = new List<(PermUpgrades.Upgrade, Button)>();

  private void OnEnable() {
    Refresh();
  }

  private void Update() {
    foreach ((PermUpgrades.Upgrade, Button) b in buttonInstances) {
      b.Item2.interactable = b.Item1.CanUnlock;
    }
  }

  private void SpawnNodeButton(PermUpgrades.Upgrade node) {
    Button b = Instantiate(buttonTemplate, transform);
    buttonInstances.Add((node, b));
    b.interactable = node.CanUnlock;
    b.GetComponentInChildren<TMP_Text>().text = node.Key;
    // Rebuilding after the unlock drops the unlocked upgrade from the list and shows any upgrades
    // that became available.
    b.onClick.AddListener(() => {
      PermUpgrades.Unlock(node);
      Refresh();
    });
  }

  private void Refresh() {
    // Destroys every old button and its list entry before spawning, so buttons are never
    // duplicated across refreshes.
    while (buttonInstances.Count > 0) {
      Destroy(buttonInstances[0].Item2.gameObject);
      buttonInstances.RemoveAt(0);
    }

    foreach (PermUpgrades.Upgrade n in PermUpgrades.GetAvailable()) {
      SpawnNodeButton(n);
    }
  }
}
