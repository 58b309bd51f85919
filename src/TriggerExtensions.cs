/*
 * Adds a condition and returns the same trigger typed as its own class, so calls chain, as in
 * trigger.AddCondition(a).AddCondition(b).
 */
using UnityEngine;

public static class TriggerExtensions
{
    public static T AddCondition<T>(this T trigger, IGameplayTriggerCondition condition) where T : AbstractTrigger
    {
        trigger.addCondition(condition);
        return trigger;
    }

}
