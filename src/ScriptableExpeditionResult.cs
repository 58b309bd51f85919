/*
 * Base asset for expedition results: serialized, translated title and description, an
 * applicability check that defaults to true, and an Apply each result must implement, given a
 * callback to run when it is done.
 */
using System;
using UnityEngine;

public abstract class ScriptableExpeditionResult : ScriptableObject, IExpeditionResult
{
    [field:SerializeField]
    [field:TranslationKey]
    public string Title { get; set; }
    [field:SerializeField]
    [field:TranslationKey]
    public string Description { get; set; }
    public virtual bool Applicable => true;
    public abstract void Apply(ExpeditionTarget target, Action OnDone);
}
