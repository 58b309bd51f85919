/// <summary>
/// A mode of play the GameplayInputHandler holds at most one of at a time, e.g. a tile selection
/// or a camera focus.
/// </summary>
public interface IGameplayInputState
{
    /// <summary>
    /// A cancellable state is left when another state asks to enter.
    /// </summary>
    bool Cancellable { get; }

    void OnEnterState(GameplayInput input);

    void OnExitState(GameplayInput input);
}
