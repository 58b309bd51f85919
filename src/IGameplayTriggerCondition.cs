/// <summary>
/// A condition that checks trigger data and reports whether it holds.
/// </summary>
public interface IGameplayTriggerCondition {
    bool check(TriggerDataModelVO data);
}
