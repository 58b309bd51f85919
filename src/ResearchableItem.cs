/*
 * Asset data for one research item. It holds a description that is translated on each read, a
 * cost, a payload, an optional event to raise, preconditions and variable modifiers. ResearchTree
 * reads all of these when an item is applied; runtimeInit does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "game/research/item")]
public class ResearchableItem : ScriptableObjectBaseClass
{
    [SerializeField]
    private string visibleDescription;
    public string VisibleDescription => visibleDescription.Translate();

    [SerializeField]
    private ResearchableItemGroup group;
    public ResearchableItemGroup Group => group;

    [SerializeField]
    private FloatVariableReference cost;
    public FloatVariableReference Cost => cost;

    [SerializeField]
    private FloatVariableReference payload;
    public FloatVariableReference Payload => payload;

    [SerializeField]
    private FloatValueGameEvent applyResearchableItemGameEvent;
    public FloatValueGameEvent ApplyResearchableItemGameEvent => applyResearchableItemGameEvent;

    /// <summary>
    /// Each entry is looked up in ResearchTree's index, so it must belong to a group of the same
    /// tree.
    /// </summary>
    [SerializeField]
    private List<ResearchableItem> preconditions;
    public List<ResearchableItem> Preconditions => preconditions;

    [SerializeField]
    private List<ModifyTask> modifyTasks;
    public List<ModifyTask> ModifyTasks => modifyTasks;

    [System.Serializable]
    public class ModifyTask
    {
        [SerializeField]
        private FloatVariable variableToModify;
        public FloatVariable VariableToModify => variableToModify;

        [SerializeField]
        private FloatVariableValueModifier modifier;
        public FloatVariableValueModifier Modifier => modifier;
    }

    public override void runtimeInit()
    {
    }
}
