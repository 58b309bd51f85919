/*
 * Expedition result that lets the player pick among a random subset of its options. It shuffles by
 * random keys, keeps up to ExpeditionOutcomeChoices entries and shows them in the choice menu; the
 * chosen option's Apply gets the same target and callback, so completion waits for the pick.
 */
using System;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(menuName = "expedition/results/Choice Group")]
public class RewardChoiceGroup : ScriptableExpeditionResult
{
    public ScriptableExpeditionResult[] Options;

    public override void Apply(ExpeditionTarget target, Action OnDone)
    {
        // With fewer options than the count, all of them are shown in shuffled order.
        var choices = Options.OrderBy(_ => UnityEngine.Random.value).Take(ExpeditionTarget.ExpeditionOutcomeChoices).ToArray();
        var options = new ChoiceMenu.Option[choices.Length];
        for(var i = 0; i < choices.Length; i++)
        {
            // Declared inside the loop so each callback captures its own option.
            var option = choices[i];
            options[i] = new ChoiceMenu.Option()
            {
                title = option.Title,
                description = option.Description,
                callback = ()=>option.Apply(target, OnDone)
            };
        }
        ChoiceMenu.Instance.Show(options);
    }
}
