/*
 * Base asset for one world generation step: the generator runs ModifyWorld only when every entry
 * in Conditions holds, and subclasses combine heights with BlendHeight.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class ScriptableWorldGenerationStep : ScriptableObject
{
    [HideInInspector]
    public bool collapsed = false;

    public List<SectorPipelineStepCondition> Conditions;
    
    public abstract void ModifyWorld(WorldInGeneration world);

    // Define blending modes enum
    public enum BlendMode
    {
        Add,
        Multiply,
        Replace
    }

    public float BlendHeight(float original, float target, BlendMode blendMode)
    {
        // For original 0.4 and target 0.5, Add gives 0.9, Multiply gives 0.2 and Replace gives
        // 0.5; an undefined mode gives 0.
        return blendMode switch
        {
            BlendMode.Add => original + target,
            BlendMode.Multiply => original * target,
            BlendMode.Replace => target,
            _ => 0.0f,
        };
    }
}
