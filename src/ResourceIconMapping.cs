/*
 * An asset that maps resources to plain and outlined sprites and a color, edited as a serialized
 * list. The list becomes a dictionary on the first lookup, and that dictionary is reused
 * afterwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "game/resourceIconMapping")]
public class ResourceIconMapping : ScriptableObject {
  private Dictionary<Resource, ResourceIcon> _mapping;
  [SerializeField] private List<MappingEntry> entries;

  public ResourceIcon this[Resource r] => GetIconFor(r);

  public ResourceIcon GetIconFor(Resource resource) {
    // Built once and never rebuilt, so later edits to entries are not seen. If a resource appears
    // twice, the later entry wins.
    if (_mapping == null) {
      _mapping = new Dictionary<Resource, ResourceIcon>();
      foreach (MappingEntry e in entries) {
        _mapping[e.getResource()] = e.getIcon();
      }
    }

    if (_mapping.TryGetValue(resource, out ResourceIcon result)) {
      return result;
    }

    // An unmapped resource gets a default struct, with null sprites and a color of all zeros,
    // which is transparent black.
    return default;
  }

  [Serializable]
  public class MappingEntry {
    [SerializeField] private ResourceIcon icon;
    [SerializeField] private Resource resource;

    public ResourceIcon getIcon() {
      return icon;
    }

    public Resource getResource() {
      return resource;
    }
  }

  [Serializable]
  public struct ResourceIcon {
    public Sprite sprite;
    public Sprite sprite_Outlined;
    public Color color;
  }
}
