/*
 * Turns the groups' research items into runtime tree items that track whether each has been
 * applied. runtimeInit builds the index that lookups and precondition checks rely on, so it must
 * run first. Applying an item checks its preconditions against that shared index, then raises the
 * item's event with its payload and adds its modifiers.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "game/research/tree")]
public class ResearchTree : ScriptableObjectBaseClass
{
    public class ResearchTreeItem
    {
        private readonly ResearchableItem item;
        /// <summary>
        /// The tree's own index, shared by every tree item, so preconditions are looked up by their
        /// live applied state.
        /// </summary>
        private readonly Dictionary<ResearchableItem, ResearchTreeItem> itemIndex;

        private bool isApplied = false;

        public ResearchableItem Item => item;
        public bool IsApplied => isApplied;

        public ResearchTreeItem(ResearchableItem item, Dictionary<ResearchableItem, ResearchTreeItem> itemIndex)
        {
            this.itemIndex = itemIndex;
            this.item = item;
        }

        /// <summary>
        /// Returns false without side effects if already applied or preconditions are unmet. Cost
        /// is not checked here.
        /// </summary>
        public bool apply(MonoBehaviour source)
        {
            if (IsApplied)
            {
                return false;
            }

            if (!checkPreconditions())
            {
                return false;
            }

            if (item.ApplyResearchableItemGameEvent != null)
            {
                item.ApplyResearchableItemGameEvent.raise(item.Payload.Value, source);
            }
            foreach (ResearchableItem.ModifyTask task in item.ModifyTasks)
            {
                task.VariableToModify.addModifier(task.Modifier);
            }

            isApplied = true;
            return true;
        }

        public float getCost()
        {
            return item.Cost.Value;
        }

        public bool checkPreconditions()
        {
            foreach (ResearchableItem pre in item.Preconditions)
            {
                // Throws if a precondition is not in any group of this tree.
                if (!itemIndex[pre].IsApplied)
                {
                    return false;
                }
            }
            return true;
        }
    }

    [SerializeField]
    private List<ResearchableItemGroup> groups;
    public List<ResearchableItemGroup> Groups => groups;

    private Dictionary<ResearchableItem, ResearchTreeItem> itemIndex;

    public override void runtimeInit()
    {
        // Rebuilt from scratch, so each call resets every item to not applied. An item listed in
        // two groups makes Add throw.
        itemIndex = new Dictionary<ResearchableItem, ResearchTreeItem>();
        foreach (ResearchableItemGroup group in groups)
        {
            foreach (ResearchableItem item in group.Items)
            {
                ResearchTreeItem treeItem = new ResearchTreeItem(item, itemIndex);
                itemIndex.Add(item, treeItem);
            }
        }
    }

    public ResearchTreeItem getTreeItem(ResearchableItem item)
    {
        return itemIndex[item];
    }

    /// <summary>
    /// Same checks as apply, without applying anything.
    /// </summary>
    public bool isApplyable(ResearchTreeItem item)
    {
        if (item.IsApplied)
        {
            return false;
        }
        if (!item.checkPreconditions())
        {
            return false;
        }
        return true;
    }

    public bool isApplyable(ResearchableItem item)
    {
        return isApplyable(getTreeItem(item));
    }

    /// <summary>
    /// Returns the first unapplied item in list order even if its preconditions are unmet, and null
    /// once all are applied.
    /// </summary>
    public ResearchTreeItem getFirstAvailableItem(ResearchableItemGroup group)
    {
        foreach (ResearchableItem item in group.Items)
        {
            ResearchTreeItem treeItem = itemIndex[item];
            if (!treeItem.IsApplied)
            {
                return treeItem;
            }
        }
        return null;
    }
}
