/// <summary>
/// Passes when the data's value is at least the configured minimum; a value of 3 passes a minimum
/// of 3.
/// </summary>
public class MinValueCondition : IGameplayTriggerCondition
{
    private readonly float _value;

    public MinValueCondition(float value)
    {
        _value = value;
    }

    public bool check(TriggerDataModelVO data)
    {
        return data.Value >= _value;
    }
}
