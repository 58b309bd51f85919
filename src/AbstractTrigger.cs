/*
 * Base for triggers that keep a chainable list of conditions; subclasses override check to report
 * a result and implement reset, gating on ConditionsMet.
 */
using System.Collections.Generic;
using System.Linq;

public abstract class AbstractTrigger
{
    private readonly List<IGameplayTriggerCondition> _conditions = new ();
    
    public AbstractTrigger addCondition(IGameplayTriggerCondition condition)
    {
        _conditions.Add(condition);

        return this;
    }

    protected bool ConditionsMet(TriggerDataModelVO data)
    {
        // True on an empty list, since All over no conditions holds.
        return _conditions.All(condition => condition.check(data));
    }

    public virtual bool check(out TriggerDataModelVO result)
    {
        result = null;
        return false;
    }

    public abstract void reset();
}
