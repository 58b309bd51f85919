/*
 * Handles the global focus-tile command by gliding the player camera rig to a tile, holding it
 * there for the given time, then gliding back. While this runs it holds a gameplay input state
 * that disables camera controls. It saves the starting position and zoom, then restores them
 * through the rig's arrival callback.
 */
using System.Collections;
using UnityEngine;

public class FocusTileController : MonoBehaviour, IGameplayInputState
{
    [SerializeField] PlayerMovement playerMovement;
    [SerializeField] GameplayInputHandler inputHandler;

    Vector3 originalPosition;
    float originalZoom;
    bool focusTileInProgress;

    public bool Cancellable => false;

    void Start()
    {
        GlobalEvents.FocusTileCommand += focusTile;
        focusTileInProgress = false;
    }

    private void focusTile(Tile tile, float moveBackAfterDuration)
    {
        if (!isActiveAndEnabled)
            return;

        if (!inputHandler.TryEnterState(this))
            return;

        // A second focus before the return keeps the first saved position, so the rig goes back to
        // where it was before any focus.
        if (!focusTileInProgress)
        {
            originalPosition = playerMovement.transform.position;
            originalZoom = playerMovement.CurrentZoom;
        }
        focusTileInProgress = true;
        // The hold timer only starts once the rig reports it has reached the tile.
        playerMovement.MoveAndLockToGameObject(tile.gameObject.transform.position, () => StartCoroutine(moveBack(moveBackAfterDuration)));
    }

    IEnumerator moveBack(float duration)
    {
        yield return new WaitForSeconds(Mathf.Max(0, duration));

        inputHandler.ExitStateFinished();

        // A duration of zero or less skips the return glide and unlocks the rig where it stands,
        // at the tile.
        if (duration > 0)
            playerMovement.MoveAndLockToGameObject(originalPosition, originalPositionReachedCallback, originalZoom);
        else
            originalPositionReachedCallback();
    }

    private void originalPositionReachedCallback()
    {
        if (!focusTileInProgress)
            return;

        playerMovement.UnlockMovement();
        focusTileInProgress = false;
    }

    private void OnDestroy()
    {
        GlobalEvents.FocusTileCommand -= focusTile;
    }

    public void OnEnterState(GameplayInput input)
    {
        input.CameraControls.Disable();
    }

    public void OnExitState(GameplayInput input)
    {
        input.CameraControls.Enable();
    }
}
