/// <summary>
/// Passes when the data's sector holds at least the given amount of the resource; with no sector
/// the lifted comparison is false.
/// </summary>
public class ResourceCountCondition : IGameplayTriggerCondition
{
    private readonly float _value;
    private readonly Resource _resource;

    public ResourceCountCondition(Resource resource, float value)
    {
        _resource = resource;
        _value = value;
    }

    public bool check(TriggerDataModelVO data)
    {
        return data.Sector?.GetResource(_resource) >= _value;
    }
}
