/*
 * Builds the gameplay input actions at run time: a camera map with eight actions kept in fields
 * and a menu map whose actions other than OpenBuildMenu are reached only by name. The struct
 * wrappers are created fresh on each property access and hold only a reference back to this
 * object, so they always see the same maps and actions made in the constructor. A camera receiver
 * is attached through SetCallbacks, which keeps at most one receiver hooked at a time. Dispose
 * destroys the asset that owns both maps.
 */
using System;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// The gameplay input actions, in the shape the Input System generates for an actions asset: the
/// asset is built here in code, with one wrapper per action map.
/// </summary>
public class GameplayInput : IDisposable
{
    /// <summary>
    /// One asset holds both maps; it is a ScriptableObject, so Dispose has to destroy it.
    /// </summary>
    public InputActionAsset asset { get; }

    private readonly InputActionMap m_CameraControls;
    private readonly InputAction m_CameraControls_Move;
    private readonly InputAction m_CameraControls_Zoom;
    private readonly InputAction m_CameraControls_ConstantZoom;
    private readonly InputAction m_CameraControls_Rotate;
    private readonly InputAction m_CameraControls_SetConstantRotation;
    private readonly InputAction m_CameraControls_CycleSectors;
    private readonly InputAction m_CameraControls_JumpToEvent;
    private readonly InputAction m_CameraControls_ResetPositionLocation;
    /// <summary>
    /// The receiver now hooked to the camera actions, or null; SetCallbacks reads it to unhook
    /// before replacing it.
    /// </summary>
    private ICameraControlsActions m_CameraControlsCallbacks;

    private readonly InputActionMap m_Menus;
    private readonly InputAction m_Menus_OpenBuildMenu;

    public GameplayInput()
    {
        asset = ScriptableObject.CreateInstance<InputActionAsset>();

        // The camera actions get no bindings in this constructor.
        m_CameraControls = new InputActionMap("CameraControls");
        m_CameraControls_Move = m_CameraControls.AddAction("Move", InputActionType.Value);
        // Mouse wheel steps; ConstantZoom is a held axis.
        m_CameraControls_Zoom = m_CameraControls.AddAction("Zoom", InputActionType.Value);
        m_CameraControls_ConstantZoom = m_CameraControls.AddAction("ConstantZoom", InputActionType.Value);
        // Pointer delta; SetConstantRotation is a held stick.
        m_CameraControls_Rotate = m_CameraControls.AddAction("Rotate", InputActionType.Value);
        m_CameraControls_SetConstantRotation = m_CameraControls.AddAction("SetConstantRotation", InputActionType.Value);
        // The sign of the value picks the direction.
        m_CameraControls_CycleSectors = m_CameraControls.AddAction("CycleSectors", InputActionType.Value);
        m_CameraControls_JumpToEvent = m_CameraControls.AddAction("JumpToEvent", InputActionType.Button);
        m_CameraControls_ResetPositionLocation = m_CameraControls.AddAction("ResetPositionLocation", InputActionType.Button);
        asset.AddActionMap(m_CameraControls);

        // The menu commands PlayerCommands handles; a PlayerInput on this asset routes them there.
        m_Menus = new InputActionMap("Menus");
        m_Menus_OpenBuildMenu = m_Menus.AddAction("OpenBuildMenu", InputActionType.Button);
        // The right mouse button triggers OpenBuildMenu.
        m_Menus_OpenBuildMenu.AddBinding("<Mouse>/rightButton");
        // The remaining menu actions are not kept in fields; they are looked up by name in the map
        // returned by Menus.Get().
        m_Menus.AddAction("CircleMenuDirection", InputActionType.Value);
        m_Menus.AddAction("OpenShiftMenu", InputActionType.Button);
        m_Menus.AddAction("CancelBuildMode", InputActionType.Button);
        m_Menus.AddAction("CloseActiveCircleMenu", InputActionType.Button);
        m_Menus.AddAction("StopBuilding", InputActionType.Button);
        m_Menus.AddAction("ToggleRocketBuild", InputActionType.Button);
        // The bounds are inclusive, giving seven actions, Build0 to Build6.
        for (var slot = 0; slot <= 6; slot++)
        {
            m_Menus.AddAction("Build" + slot, InputActionType.Button);
        }
        m_Menus.AddAction("Spacebar", InputActionType.Button);
        m_Menus.AddAction("ActivatePanoramaMode", InputActionType.Button);
        asset.AddActionMap(m_Menus);
    }

    public void Dispose()
    {
        // After this, neither the maps nor the wrappers should be used.
        UnityEngine.Object.Destroy(asset);
    }

    /// <summary>
    /// Returns a new wrapper struct on each access, which costs only one reference copy.
    /// </summary>
    public CameraControlsActions CameraControls => new CameraControlsActions(this);

    public MenusActions Menus => new MenusActions(this);

    public struct CameraControlsActions
    {
        private readonly GameplayInput m_Wrapper;

        public CameraControlsActions(GameplayInput wrapper)
        {
            m_Wrapper = wrapper;
        }

        public InputAction Move => m_Wrapper.m_CameraControls_Move;
        public InputAction Zoom => m_Wrapper.m_CameraControls_Zoom;
        public InputAction ConstantZoom => m_Wrapper.m_CameraControls_ConstantZoom;
        public InputAction Rotate => m_Wrapper.m_CameraControls_Rotate;
        public InputAction SetConstantRotation => m_Wrapper.m_CameraControls_SetConstantRotation;
        public InputAction CycleSectors => m_Wrapper.m_CameraControls_CycleSectors;
        public InputAction JumpToEvent => m_Wrapper.m_CameraControls_JumpToEvent;
        public InputAction ResetPositionLocation => m_Wrapper.m_CameraControls_ResetPositionLocation;

        public InputActionMap Get()
        {
            return m_Wrapper.m_CameraControls;
        }

        /// <summary>
        /// Enabling the map lets its actions fire; callbacks hooked by SetCallbacks run only while
        /// it is enabled.
        /// </summary>
        public void Enable()
        {
            Get().Enable();
        }

        public void Disable()
        {
            Get().Disable();
        }

        /// <summary>
        /// Routes every phase of every camera action to the receiver's On* method; the previous
        /// receiver is unhooked first, and null leaves none.
        /// </summary>
        public void SetCallbacks(ICameraControlsActions instance)
        {
            if (m_Wrapper.m_CameraControlsCallbacks != null)
            {
                Hook(m_Wrapper.m_CameraControlsCallbacks, false);
            }
            m_Wrapper.m_CameraControlsCallbacks = instance;
            if (instance != null)
            {
                Hook(instance, true);
            }
        }

        /// <summary>
        /// Each of the eight actions gets the receiver method of the same name, so the interface
        /// and this list must change together.
        /// </summary>
        private void Hook(ICameraControlsActions receiver, bool add)
        {
            HookAction(Move, receiver.OnMove, add);
            HookAction(Zoom, receiver.OnZoom, add);
            HookAction(ConstantZoom, receiver.OnConstantZoom, add);
            HookAction(Rotate, receiver.OnRotate, add);
            HookAction(SetConstantRotation, receiver.OnSetConstantRotation, add);
            HookAction(CycleSectors, receiver.OnCycleSectors, add);
            HookAction(JumpToEvent, receiver.OnJumpToEvent, add);
            HookAction(ResetPositionLocation, receiver.OnResetPositionLocation, add);
        }

        /// <summary>
        /// The same handler goes onto started, performed and canceled, so the receiver sees every
        /// phase and tells them apart through context.phase. Removal works because delegates from
        /// the same method group on the same receiver compare equal.
        /// </summary>
        private static void HookAction(InputAction action, Action<InputAction.CallbackContext> callback, bool add)
        {
            if (add)
            {
                action.started += callback;
                action.performed += callback;
                action.canceled += callback;
            }
            else
            {
                action.started -= callback;
                action.performed -= callback;
                action.canceled -= callback;
            }
        }
    }

    /// <summary>
    /// The menu wrapper exposes only OpenBuildMenu and the map; it has no Enable or callback
    /// hookup.
    /// </summary>
    public struct MenusActions
    {
        private readonly GameplayInput m_Wrapper;

        public MenusActions(GameplayInput wrapper)
        {
            m_Wrapper = wrapper;
        }

        public InputAction OpenBuildMenu => m_Wrapper.m_Menus_OpenBuildMenu;

        public InputActionMap Get()
        {
            return m_Wrapper.m_Menus;
        }
    }

    /// <summary>
    /// A receiver passed to SetCallbacks implements one method per camera action, each called for
    /// started, performed and canceled.
    /// </summary>
    public interface ICameraControlsActions
    {
        void OnMove(InputAction.CallbackContext context);
        void OnZoom(InputAction.CallbackContext context);
        void OnConstantZoom(InputAction.CallbackContext context);
        void OnRotate(InputAction.CallbackContext context);
        void OnSetConstantRotation(InputAction.CallbackContext context);
        void OnCycleSectors(InputAction.CallbackContext context);
        void OnJumpToEvent(InputAction.CallbackContext context);
        void OnResetPositionLocation(InputAction.CallbackContext context);
    }
}
