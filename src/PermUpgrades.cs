/*
 * Defines the permanent upgrade tree. The static constructor builds each Upgrade with its research
 * cost and its IPermUpgrade effect. Groups lists the groups in a fixed order, and each group's
 * list is a chain unlocked from first to last. GetAvailable offers at most the next locked upgrade
 * per group. Unlock deducts the costs and records the key in the active galaxy. ApplyAllUnlocked
 * runs the effect of every unlocked upgrade on a given planet.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class PermUpgrades 
{
    public struct UpgradeGroup
    {
        public List<Upgrade> Upgrades { get; internal set; }
        public string Key { get; internal set; } 
        /// <summary>
        /// Translation keys are built from the group key, so 'WaterBuildingGroup' gives
        /// '$PermUpgrades/WaterBuildingGroup/GroupName'.
        /// </summary>
        public readonly string NameKey => "$PermUpgrades/" + Key + "/GroupName";
        public readonly string DescriptionKey => "$PermUpgrades/" + Key + "/GroupDescription";
    }

    public class Upgrade
    {
        public IPermUpgrade Item { get; internal set; }
        public IReadOnlyDictionary<Resource,int> UnlockCosts { get; internal set; }
        public string Key { get; internal set; } 
        public string GroupKey { get; internal set; }

        /// <summary>
        /// The sprite is loaded from Resources on every read, with no caching.
        /// </summary>
        public UnityEngine.Sprite Icon => UnityEngine.Resources.Load<UnityEngine.Sprite>("Icons/PermUpgrades/" + Key);

        public string NameKey => "$PermUpgrades/" + GroupKey + "/" + Key + "/Name";
        public string DescriptionKey => "$PermUpgrades/" + GroupKey + "/" + Key + "/Description";

        /// <summary>
        /// True only when this is the next locked upgrade of its chain and the active galaxy holds
        /// at least each listed amount. A resource missing from CollectedResources counts as 0.
        /// </summary>
        public bool CanUnlock => GetAvailable().Contains(this) 
            && UnlockCosts.All(cost => Galaxy.ActiveGalaxy.CollectedResources.GetValueOrDefault(cost.Key) >= cost.Value);

        /// <summary>
        /// An upgrade with a null key always counts as unlocked.
        /// </summary>
        public bool Unlocked => Key == null || Galaxy.ActiveGalaxy.UnlockedUpgrades.Contains(Key);
    }

    static readonly Upgrade PortalAutomaticMaterialSending;
    static UpgradeGroup PortalUpgrades;

    static readonly Upgrade GeyserBuilding;
    static readonly Upgrade LavaBuildings;
    static readonly Upgrade MissileDefBuilding;

    static readonly Upgrade OffshoreTurbineBuilding;
    static readonly Upgrade FisherBuilding;


    public static IReadOnlyList<Upgrade> GetAvailable()
    {
        List<Upgrade> availables = new List<Upgrade>();
        foreach(var group in Groups)
        {
            for(int i=0; i < group.Upgrades.Count; i++)
            {
                var upgrade = group.Upgrades[i];
                // The loop stops at the first locked entry, and every entry before it is then
                // unlocked, so only that entry is offered. With [OffshoreTurbine unlocked, Fisher
                // locked], Fisher is offered. With both locked, OffshoreTurbine is offered. A
                // fully unlocked group offers nothing.
                if(!upgrade.Unlocked)
                {
                    if(i != 0 && !group.Upgrades[i-1].Unlocked)
                        break;
                    availables.Add(upgrade);
                    break;
                }
            }
        }
        return availables;
    }

    public static void Unlock(Upgrade node)
    {
        // Costs are deducted only when CanUnlock holds. The key is added to UnlockedUpgrades in
        // either case.
        if(node.CanUnlock)
            foreach(var cost in node.UnlockCosts)
                Galaxy.ActiveGalaxy.CollectedResources[cost.Key] -= cost.Value;
        Galaxy.ActiveGalaxy.UnlockedUpgrades.Add(node.Key);
    }

    public static void TraverseUnlockedUpgrades(Action<Upgrade> callback) => TraverseUpgrades(callback, (treeNode) => treeNode.Unlocked);
    public static void TraverseUpgrades(Action<Upgrade> callback, Func<Upgrade,bool> valid = null)
    {
        foreach(var group in Groups)
            foreach(var upgrade in group.Upgrades)
                if(valid?.Invoke(upgrade) ?? true)
                    callback(upgrade);
    }

    /// <summary>
    /// A new list is built on each read. The portal group is the stored static struct, while the
    /// other groups are fresh UpgradeGroup values with new lists that point to the same shared
    /// Upgrade objects.
    /// </summary>
    public static List<UpgradeGroup> Groups
    {
        get {
            List<UpgradeGroup> groups = new List<UpgradeGroup>();
            groups.Add(PortalUpgrades);
            groups.Add(WaterBuildingGroup);
            groups.Add(MissileDefBuildingGroup);
            groups.Add(GeyserBuildingGroup);
            return groups;
        }
    }
    public static void ApplyAllUnlocked(Planet planet) 
    {
        // Upgrades with a null Item are skipped by the null-conditional call.
        TraverseUnlockedUpgrades(unlocked => unlocked.Item?.ApplyToPlanetExcursion(planet));
    }

    static UpgradeGroup GeyserBuildingGroup => new UpgradeGroup{ 
        Key = "GeyserBuildingGroup", Upgrades = new List<Upgrade> { GeyserBuilding } };
    static UpgradeGroup LavaBuildingGroup => new UpgradeGroup{ 
        Key = "LavaBuildingGroup", Upgrades = new List<Upgrade> { MissileDefBuilding } };
    static UpgradeGroup MissileDefBuildingGroup => new UpgradeGroup{ 
        Key = "MissileDefBuildingGroup", Upgrades = new List<Upgrade> { MissileDefBuilding } };
    static UpgradeGroup WaterBuildingGroup => new UpgradeGroup{ 
        Key = "WaterBuildingGroup", Upgrades = new List<Upgrade> { 
        OffshoreTurbineBuilding,
        FisherBuilding        
    } };

    /// <summary>
    /// Costs are read from GlobalValues once, when the class is first used, and stored as ints.
    /// Later changes to those values do not alter existing Upgrade objects.
    /// </summary>
    static PermUpgrades() 
    {
        // This must be created before PortalUpgrades, whose list stores the reference. If it were
        // built later, the list would hold null.
        PortalAutomaticMaterialSending = new Upgrade {
            Key = "PortalAutomaticMaterialSending",
            GroupKey = nameof(PortalUpgrades),
            UnlockCosts = new Dictionary<Resource, int>{ {
                Resource.RESEARCH, GlobalValues.UpgradePortalAutomaticMaterialSending
            } },
            Item = new UnlockFeatureUpgrade(PortalBuilding.AutomaticMaterialSendingUpgradeEnabled)
        };

        PortalUpgrades = new UpgradeGroup{ 
            Key = nameof(PortalUpgrades), 
            Upgrades = new List<Upgrade> { PortalAutomaticMaterialSending } 
        };

        GeyserBuilding = new Upgrade {
            Key = "GeyserBuilding",
            GroupKey = nameof(GeyserBuildingGroup),
            UnlockCosts = new Dictionary<Resource, int>{ {
                Resource.RESEARCH, GlobalValues.UpgradeGeyserBuilding
            } },
            Item = new UnlockBuildingsUpgrade(typeof(GeyserPowerplantBuilding))
        };
        
        LavaBuildings = new Upgrade {
            Key = "LavaBuildings",
            GroupKey = nameof(LavaBuildingGroup),
            UnlockCosts = new Dictionary<Resource, int>{ {
                Resource.RESEARCH, GlobalValues.UpgradeLavaBuildings
            } },
            Item = new UnlockBuildingsUpgrade()
        };

        MissileDefBuilding = new Upgrade {
            Key = "MissileDefBuilding",
            GroupKey = nameof(MissileDefBuildingGroup),
            UnlockCosts = new Dictionary<Resource, int>{ {
                Resource.RESEARCH, GlobalValues.UpgradeMissileDefBuilding
            } },
            Item = new UnlockBuildingsUpgrade(typeof(AntiMeteorMissileFactoryBuilding))
        };

        OffshoreTurbineBuilding = new Upgrade {
            Key = "OffshoreTurbineBuilding",
            GroupKey = nameof(WaterBuildingGroup),
            UnlockCosts = new Dictionary<Resource, int>{ {
                Resource.RESEARCH, GlobalValues.UpgradeWaterBuildings
            } },
            Item = new UnlockBuildingsUpgrade(typeof(WaterTurbineBuilding))
        };
        FisherBuilding = new Upgrade {
            Key = "FisherBuilding",
            GroupKey = nameof(WaterBuildingGroup),
            UnlockCosts = new Dictionary<Resource, int>{ {
                Resource.RESEARCH, GlobalValues.UpgradeWaterBuildings
            } },
            Item = new UnlockBuildingsUpgrade(typeof(FisherBuilding))
        };
    }
}
