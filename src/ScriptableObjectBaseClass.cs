using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Base for ScriptableObjects, with overridable hooks for runtime start, inspector load and
/// singleton setup.
/// </summary>
public abstract class ScriptableObjectBaseClass : ScriptableObject
{
    /// <summary>
    /// Notes shown only in the inspector; no code reads this field.
    /// </summary>
    [SerializeField, TextArea(3, 10)] private string documentation;

    /// <summary>
    /// Called when the application starts
    /// </summary>
    public virtual void runtimeInit()
    {
        // Do nothing by default
    }

    /// <summary>
    /// Called every time the ScriptablObject is loaded from the inspector.
    /// </summary>
    public virtual bool lateInit()
    {
        // The default reports that nothing is left to do.
        return true;
    }

    /// <summary>
    /// Called explictely to init all singletons.
    /// Call this method during app intialization.
    /// </summary>
    public virtual void initSingletons()
    {
        // Do nothing by default
    }
}
