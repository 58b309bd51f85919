/*
 * Translates Input System action callbacks into float-valued game events, each raised with this
 * component as the sender. The Input System calls a public handler with a callback context, and
 * the handler checks its phase, mostly Started, then raises the matching serialized event. The
 * value carries meaning only for the build slots (0 to 6) and the circle menu angle. The other
 * events get 0. The handlers share no runtime state and need no call order. OpenBuildMenu and
 * OpenShiftMenu both use one confirm event on release.
 */
using Norrevel;
using Norrevel.UI.BuildMenu;
using Norrevel.Universe;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Turns Input System callbacks into game events; every handler except the direction one skips null
/// events, so unassigned fields are allowed.
/// </summary>
public class PlayerCommands : MonoBehaviour
{
    /// <summary>
    /// Shared by Build0 to Build6, so listeners must tell the slot from the raised value rather
    /// than from which event fired.
    /// </summary>
    [SerializeField] private FloatValueGameEvent buildGameEvent;
    [SerializeField] private FloatValueGameEvent toggleRocketBuildGameEvent;
    /// <summary>
    /// Pairs with spacebarReleasedGameEvent; both are raised with value 0.
    /// </summary>
    [SerializeField] private FloatValueGameEvent spacebarPressedGameEvent;
    [SerializeField] private FloatValueGameEvent spacebarReleasedGameEvent;
    [SerializeField] private FloatValueGameEvent stopBuildingGameEvent;
    [SerializeField] private FloatValueGameEvent openBuildMenuGameEvent;
    /// <summary>
    /// Raised by both the build menu and the shift menu handlers, so one listener confirms
    /// whichever circle menu is open.
    /// </summary>
    [SerializeField] private FloatValueGameEvent selectHighlightedAndCloseCircleMenuGameEvent;
    [SerializeField] private FloatValueGameEvent openShiftMenuGameEvent;
    /// <summary>
    /// Receives angles from 0 up to but not including 360, after negative results are shifted up by
    /// 360.
    /// </summary>
    [SerializeField] private FloatValueGameEvent circleMenuDirection;
    /// <summary>
    /// Always raised with 0, so listeners use it as a signal rather than reading its value.
    /// </summary>
    [SerializeField] private FloatValueGameEvent circleMenuNoDirection;
    [SerializeField] private FloatValueGameEvent circleMenuShortcut;
    [SerializeField] private FloatValueGameEvent closeActiveCircleMenu;
    [SerializeField] private FloatValueGameEvent togglePanoramaMode;
    [SerializeField] private FloatValueGameEvent cancelBuildMode;

    /// <summary>
    /// Reads a stick or pointer vector and raises a clockwise-from-up angle in the range 0 to 360.
    /// </summary>
    public void CircleMenuDirection(InputAction.CallbackContext context)
    {
        // There is no phase check, so every callback phase, including Canceled, raises one of the
        // two direction events.
        Vector2 rawInput = context.ReadValue<Vector2>();
        Vector2 normalizedInput = rawInput.normalized;
        // A zero vector normalises to zero, so this catches released sticks; small non-zero input
        // still normalises to length 1 and passes.
        if (normalizedInput.magnitude < 0.1f)
        {
            // A Canceled callback normally reads a zero vector, so releasing the stick ends here
            // and raises NoDirection.
            circleMenuNoDirection.raise(0, this);
            return;
        }

        // SignedAngle is counter-clockwise positive in -180..180, so it is negated; for example
        // input (1, 0) gives 90 and input (-1, 0) gives -90, raised as 270.
        var angle = -Vector2.SignedAngle(Vector2.up, rawInput.normalized);
        // Input (0, -1) gives 180 whichever sign SignedAngle picks for opposite vectors, because
        // -180 is shifted up to 180.
        circleMenuDirection.raise(angle < 0 ? angle + 360f : angle, this);
    }

    /// <summary>
    /// Started opens the menu; on release only a gamepad confirms the highlighted entry, so
    /// keyboard and mouse users must pick it themselves.
    /// </summary>
    public void OpenBuildMenu(InputAction.CallbackContext context)
    {
        // Performed has no case here, so a hold interaction raises only on Started and Canceled.
        switch (context.phase)
        {
            case InputActionPhase.Waiting:
                break;
            case InputActionPhase.Started:
                if (openBuildMenuGameEvent != null)
                    openBuildMenuGameEvent.raise(0, this);
                break;
            case InputActionPhase.Canceled:
                // With no gamepad connected, Gamepad.current is null and cannot equal the device,
                // so the release confirms nothing.
                if (selectHighlightedAndCloseCircleMenuGameEvent != null && context.control.device == Gamepad.current)
                    selectHighlightedAndCloseCircleMenuGameEvent.raise(0, this);
                break;
        }
    }

    /// <summary>
    /// Reacts only to the press, so a held key raises the cancel event once.
    /// </summary>
    public void CancelBuildMode(InputAction.CallbackContext context)
    {
        switch (context.phase)
        {
            case InputActionPhase.Started:
                if (cancelBuildMode != null)
                    cancelBuildMode.raise(0, this);
                break;
        }
    }

    /// <summary>
    /// Mirrors OpenBuildMenu, differing only in the event raised when the action starts.
    /// </summary>
    public void OpenShiftMenu(InputAction.CallbackContext context)
    {
        switch (context.phase)
        {
            case InputActionPhase.Waiting:
                break;
            case InputActionPhase.Started:
                if (openShiftMenuGameEvent != null)
                    openShiftMenuGameEvent.raise(0, this);
                break;
            case InputActionPhase.Canceled:
                // Same gamepad-only confirm as the build menu, so keyboard and mouse release
                // leaves the highlighted entry unselected.
                if (selectHighlightedAndCloseCircleMenuGameEvent != null && context.control.device == Gamepad.current)
                    selectHighlightedAndCloseCircleMenuGameEvent.raise(0, this);
                break;
        }
    }

    /// <summary>
    /// Raises on the press only, whichever circle menu listeners treat as active.
    /// </summary>
    public void CloseActiveCircleMenu(InputAction.CallbackContext context)
    {
        switch (context.phase)
        {
            case InputActionPhase.Started:
                if (closeActiveCircleMenu != null)
                    closeActiveCircleMenu.raise(0, this);
                break;
        }
    }

    /// <summary>
    /// Raises on the press only, with value 0.
    /// </summary>
    public void StopBuilding(InputAction.CallbackContext context)
    {
        switch (context.phase)
        {
            case InputActionPhase.Started:
                if (stopBuildingGameEvent != null)
                    stopBuildingGameEvent.raise(0, this);
                break;
        }
    }

    /// <summary>
    /// Raises on the press only, so holding the key toggles once.
    /// </summary>
    public void ToggleRocketBuild(InputAction.CallbackContext context)
    {
        switch (context.phase)
        {
            case InputActionPhase.Started:
                if (toggleRocketBuildGameEvent != null)
                    toggleRocketBuildGameEvent.raise(0, this);
                break;
        }
    }

    /// <summary>
    /// Build0 to Build6 raise the same event with the slot number as its value; only the press,
    /// never the release, triggers a build.
    /// </summary>
    public void Build1(InputAction.CallbackContext context)
    {
        switch (context.phase)
        {
            case InputActionPhase.Started:
                if (buildGameEvent != null)
                    buildGameEvent.raise(1, this);
                break;
        }
    }

    public void Build2(InputAction.CallbackContext context)
    {
        switch (context.phase)
        {
            case InputActionPhase.Started:
                if (buildGameEvent != null)
                    buildGameEvent.raise(2, this);
                break;
        }
    }

    public void Build3(InputAction.CallbackContext context)
    {
        switch (context.phase)
        {
            case InputActionPhase.Started:
                if (buildGameEvent != null)
                    buildGameEvent.raise(3, this);
                break;
        }
    }

    public void Build4(InputAction.CallbackContext context)
    {
        switch (context.phase)
        {
            case InputActionPhase.Started:
                if (buildGameEvent != null)
                    buildGameEvent.raise(4, this);
                break;
        }
    }

    public void Build5(InputAction.CallbackContext context)
    {
        switch (context.phase)
        {
            case InputActionPhase.Started:
                if (buildGameEvent != null)
                    buildGameEvent.raise(5, this);
                break;
        }
    }

    public void Build6(InputAction.CallbackContext context)
    {
        switch (context.phase)
        {
            case InputActionPhase.Started:
                if (buildGameEvent != null)
                    buildGameEvent.raise(6, this);
                break;
        }
    }

    /// <summary>
    /// Slot 0 uses the value 0 that the other handlers use as a plain signal, but it goes through
    /// buildGameEvent, so it is not confused with them.
    /// </summary>
    public void Build0(InputAction.CallbackContext context)
    {
        switch (context.phase)
        {
            case InputActionPhase.Started:
                if (buildGameEvent != null)
                    buildGameEvent.raise(0, this);
                break;
        }
    }

    /// <summary>
    /// Raises separate events on press and release so listeners can treat the spacebar as held.
    /// </summary>
    public void Spacebar(InputAction.CallbackContext context)
    {
        // A default button goes through Started and Performed together on press, and only Started
        // is handled here, so one press raises one pressed event.
        switch (context.phase)
        {
            case InputActionPhase.Canceled:
                if (spacebarReleasedGameEvent != null)
                    spacebarReleasedGameEvent.raise(0, this);
                break;
            case InputActionPhase.Started:
                if (spacebarPressedGameEvent != null)
                    spacebarPressedGameEvent.raise(0, this);
                break;
        }
    }

    /// <summary>
    /// Raises the toggle event on each press, with no release case.
    /// </summary>
    public void ActivatePanoramaMode(InputAction.CallbackContext context)
    {
        switch (context.phase)
        {
            case InputActionPhase.Started:
                if (togglePanoramaMode != null)
                    togglePanoramaMode.raise(0, this);
                break;
        }
    }
}
