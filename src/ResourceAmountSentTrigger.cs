/*
 * Sums, per source sector, the amounts of one resource sent between sectors, and reports the first
 * sector whose total has reached the target and whose data passes the conditions. A sector's total
 * is dropped when that sector is destroyed, and reset stops counting new sends.
 */
using System.Collections.Generic;

public class ResourceAmountSentTrigger : AbstractTrigger
{
    private readonly Resource _resource;
    private readonly float _targetAmount;
    private readonly Dictionary<PlanetSector, float> _sectorSentAmount = new();

    public ResourceAmountSentTrigger(Resource resource, int targetAmount)
    {
        _resource = resource;
        _targetAmount = targetAmount;
        GlobalEvents.ResourceSent += resourceAmountSent;
    }

    private void resourceAmountSent(PlanetSector source, PlanetSector target, Resource resource, int amount)
    {
        if (resource == _resource)
        {
            // The destroy handler is attached only with a sector's first recorded send, so each
            // sector gets one handler.
            if (!_sectorSentAmount.ContainsKey(source))
            {
                source.OnDestroyed += () =>
                {
                    _sectorSentAmount.Remove(source);
                };
                _sectorSentAmount.Add(source, 0);
            }

            _sectorSentAmount[source] += amount;
        }
    }

    public override bool check(out TriggerDataModelVO result)
    {
        result = null;
        foreach (PlanetSector sector in _sectorSentAmount.Keys)
        {
            float sentAmount = _sectorSentAmount[sector];
            // Sends of 30 and 25 against a target of 50 give 55, which passes and becomes the
            // data's value.
            if (sentAmount >= _targetAmount)
            {
                var data = new TriggerDataModelVO(sentAmount, sector, new());
                if (ConditionsMet(data))
                {
                    result = data;
                    return true;
                }
            }
        }
        return false;
    }

    public override void reset()
    {
        GlobalEvents.ResourceSent -= resourceAmountSent;
    }
}
