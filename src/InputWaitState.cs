/// <summary>
/// Holds the input while the game plays something out, e.g. a sector's intro, so that no other
/// state (tile selection, camera focus) can start until ExitStateFinished is called.
/// </summary>
public class InputWaitState : IGameplayInputState
{
    public bool Cancellable => false;

    public void OnEnterState(GameplayInput input)
    {
    }

    public void OnExitState(GameplayInput input)
    {
    }
}
