using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Owns the gameplay input actions and the one gameplay input state that may be active at a time
/// (tile selection, camera focus, waiting for an intro). The camera controls drive PlayerMovement.
/// </summary>
public class GameplayInputHandler : MonoBehaviour
{
    public static GameplayInputHandler Instance { get; private set; }

    /// <summary>
    /// Whether the last performed gameplay action came from a gamepad; menus then follow the stick.
    /// </summary>
    public static bool LastInputWasGamepad { get; private set; }

    public GameplayInput Input { get; private set; }

    private IGameplayInputState currentState;

    private void Awake()
    {
        Instance = this;
        Input = new GameplayInput();

        foreach (var action in Input.CameraControls.Get().actions)
        {
            action.performed += RememberDevice;
        }
        foreach (var action in Input.Menus.Get().actions)
        {
            action.performed += RememberDevice;
        }

        // The menu actions are enabled by whoever needs them (e.g. build placement).
        Input.CameraControls.Enable();
    }

    private void Start()
    {
        Input.CameraControls.SetCallbacks(PlayerMovement.Instance);
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
        Input.Dispose();
    }

    private static void RememberDevice(InputAction.CallbackContext context)
    {
        LastInputWasGamepad = context.control?.device is Gamepad;
    }

    /// <summary>
    /// Enters the state unless the current one cannot be cancelled; a cancellable current state is
    /// exited first. Entering the state already held succeeds without entering it again.
    /// </summary>
    public bool TryEnterState(IGameplayInputState state)
    {
        if (currentState == state)
        {
            return true;
        }

        if (currentState != null)
        {
            if (!currentState.Cancellable)
            {
                return false;
            }
            ExitStateFinished();
        }

        currentState = state;
        state.OnEnterState(Input);
        return true;
    }

    /// <summary>
    /// Leaves the current state, once it has finished or was cancelled.
    /// </summary>
    public void ExitStateFinished()
    {
        var state = currentState;
        if (state == null)
        {
            return;
        }

        currentState = null;
        state.OnExitState(Input);
    }
}
