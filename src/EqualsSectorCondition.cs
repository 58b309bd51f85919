/// <summary>
/// Passes only when the data names a sector whose index equals the configured one; data without a
/// sector fails.
/// </summary>
public class EqualsSectorCondition : IGameplayTriggerCondition
{
    private readonly int _sectorIndex;

    public EqualsSectorCondition(int sectorIndex)
    {
        _sectorIndex = sectorIndex;
    }

    public bool check(TriggerDataModelVO data)
    {
        return data.Sector != null && data.Sector.Index == _sectorIndex;
    }
}
