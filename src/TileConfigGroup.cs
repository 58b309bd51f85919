/*
 * Asset grouping tile configs, with uniform random picking and membership checks.
 */
using System.Collections.Generic;

using UnityEngine;

[CreateAssetMenu(menuName = "tileconfiggroup")]
public class TileConfigGroup : ScriptableObjectBaseClass
{
    [SerializeField]
    private List<TileConfig> configs = default;

    public List<TileConfig> Configs => configs;

    public TileConfig getRandom()
    {
        // The integer Random.Range excludes the upper bound, so any index from 0 to Count-1 can
        // come up.
        return configs[Random.Range(0, configs.Count)];
    }

    public bool contains(TileConfig config)
    {
        return Configs.Contains(config);
    }
}
