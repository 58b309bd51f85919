/// <summary>
/// Passes only when the settler count on the data's sector equals the value exactly; data without a
/// sector fails.
/// </summary>
public class SettlersCountCondition : IGameplayTriggerCondition
{
    private readonly float _value;

    public SettlersCountCondition(float value)
    {
        _value = value;
    }

    public bool check(TriggerDataModelVO data)
    {
        return data.Sector?.AmountSettlersOnSector() == _value;
    }
}
