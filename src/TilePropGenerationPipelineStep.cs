using UnityEngine;

/// <summary>
/// Base type for pipeline steps, kept as assets so each can be set up in the editor.
/// </summary>
public abstract class TilePropGenerationPipelineStep : ScriptableObject
{
}
