/*
 * Moves a camera rig across a planet's sectors. Input callbacks only set targets or store held
 * input, and Update blends position, zoom and rotation toward them each frame. Update uses
 * unscaled time, so the camera keeps moving while Time.timeScale is 0. MoveAndLockToGameObject
 * switches from free steering to a locked glide toward a point and fires a callback on arrival.
 * The glide lasts until UnlockMovement restores free steering. Sector cycling, sector destruction
 * and the reset input retarget the rig to a sector's position.
 */
using Norrevel;
using Norrevel.Universe;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using static GameplayInput;

public class PlayerMovement : MonoBehaviour, ICameraControlsActions
{
        [Header("Config")]
        [SerializeField] private FloatVariableReference movementSpeed;
        /// <summary>
        /// Evaluated at the movement input's magnitude, so partial input gives a scaled speed.
        /// </summary>
        [SerializeField] private AnimationCurve movementSpeedMappingCurve;
        [SerializeField] private SmoothFloatMovement zoomMovement;
        [SerializeField] private FloatVariableReference minZoomValue;
        [SerializeField] private FloatVariableReference maxZoomValue;
        [SerializeField] private FloatVariableReference defaultZoomValue;
        [SerializeField] private FloatVariableReference zoomSpeedFactor;

        [SerializeField] private FloatValueGameEvent blockSpeedControl;
        [SerializeField] private FloatValueGameEvent unblockSpeedControl;
        /// <summary>
        /// Pitch limits in degrees for targetRotation.x: x is the minimum and y the maximum. Yaw is
        /// not clamped, only wrapped modulo 360.
        /// </summary>
        [SerializeField] Vector2 rotationRange = new Vector2(15f, 80f);
        /// <summary>
        /// Rate of the frame-rate-independent smoothing in Update. At 10 the remaining gap halves
        /// every 0.1 seconds of unscaled time.
        /// </summary>
        [SerializeField] float lerpSpeed = 10f;

        [Space]
        [Header("OUT")]
        public UnityEvent<float> publishZoom;
        [SerializeField] Camera cam;
            
        [SerializeField] Vector2GameEvent publishMovementGameEvent;
        [SerializeField] FloatValueGameEvent publishZoomGameEvent;
        [SerializeField] FloatValueGameEvent publishMoveToNextGameworldGameEvent;
        [SerializeField] FloatValueGameEvent publishMoveToPreviousGameworldGameEvent;

        public float CurrentZoom => currentZoom;
        /// <summary>
        /// Point the rig glides toward while free steering is off.
        /// </summary>
        Vector3 focusTarget;

        /// <summary>
        /// Rotations hold pitch in x and yaw in y, in degrees.
        /// </summary>
        private Vector2 targetRotation;
        private Vector2 currentRotation;
        private Vector2 targetPosition;
        private float currentZoom;
        private float targetZoom;
        /// <summary>
        /// Held inputs are stored by the callbacks and applied every frame in Update until the next
        /// callback changes them.
        /// </summary>
        private Vector3 movementInput;
        private float zoomInput;
        private Vector2 rotationInput;

        /// <summary>
        /// True while input steers the rig; false during a locked glide toward focusTarget.
        /// </summary>
        private bool directMovementActive = true;
        public delegate void DirectMovementReachedCallback();
        private DirectMovementReachedCallback directMovementReachedCallback;
        /// <summary>
        /// Set in both Awake and Start and cleared in OnDestroy, so it refers to the most recently
        /// started instance.
        /// </summary>
        public static PlayerMovement Instance { get; private set; }

        [SerializeField]
        EventFocusController focusController;

        void Awake()
        {
                Instance = this;
        }

        void Start()
        {

                // setze zoom und playerPosition auf die Ausgangswerte                
                currentZoom = defaultZoomValue.Value;
                targetZoom = defaultZoomValue.Value;
                // The Vector3 angles convert implicitly to a Vector2, which drops the roll (z).
                targetRotation = currentRotation = transform.localEulerAngles;
                targetPosition = transform.localPosition._xz();
                Instance = this;

                // Lets the rig leave the active sector when that sector is destroyed; OnDestroy
                // removes the handler from the static event again.
                GlobalEvents.SectorDestroyed += AutomaticallyMoveSector;
        }

        void OnDestroy()
        {
                Instance = null;
                GlobalEvents.SectorDestroyed -= AutomaticallyMoveSector;

        }

        /// <summary>
        /// Only the object's position at call time is stored, so the glide does not follow the
        /// object if it moves later.
        /// </summary>
        public void MoveAndLockToGameObject(GameObject gameObject)
        {
                MoveAndLockToGameObject(gameObject.transform.position, null, defaultZoomValue.Value);
        }

        public void MoveAndLockToGameObject(Vector3 position, DirectMovementReachedCallback callback)
        {
                MoveAndLockToGameObject(position, callback, defaultZoomValue.Value);
        }

        /// <summary>
        /// Replaces any pending callback, so an interrupted glide's callback never runs. Raises
        /// blockSpeedControl until UnlockMovement raises the matching unblock event.
        /// </summary>
        public void MoveAndLockToGameObject(Vector3 position, DirectMovementReachedCallback callback, float zoomTargetValue)
        {
                directMovementActive = false;
                blockSpeedControl.raise(0, this);
                focusTarget = position;
                targetZoom = zoomTargetValue;
                directMovementReachedCallback = callback;
        }

        public void UnlockMovement()
        {
                directMovementActive = true;
                unblockSpeedControl.raise(0, this);
                directMovementReachedCallback = null;
                // Clears held movement so input held before the lock does not move the rig at
                // once. A callback that has not yet fired is dropped.
                movementInput = Vector3.zero;
        }

        public void OnCycleSectors(InputAction.CallbackContext context)
        {
                if (!context.performed) return;
                // Negative values go to the previous sector; zero or positive values go to the
                // next sector.
                if (context.ReadValue<float>() < 0)
                        MoveToPreviousSector();
                else
                        MoveToNextSector();
        }

        public void MoveToPreviousSector()
        {
                // Falls back to the active sector when there is no previous one, and does nothing
                // if no sector is active.
                var previousSector = Planet.Current.PreviousSector() ?? Planet.Current.ActiveSector;
                if (previousSector == null) return;
                if (Planet.Current.ActiveSector == null) return;

                publishMoveToPreviousGameworldGameEvent.raise(0, previousSector);
                MoveToSector(previousSector);
        }

        /// <summary>
        /// Update does the smoothing; this only makes s active and sets a fixed 45-degree pitch and
        /// yaw plus the target position.
        /// </summary>
        public void MoveToSector(PlanetSector s)
        {
                Planet.Current.ActiveSector = s;
                targetRotation = new Vector2(45, 45);
                targetPosition = s.transform.position._xz();
        }

        public void MoveToNextSector()
        {
                // With no next sector the rig recentres on the active sector; if that is also
                // null, nothing happens.
                var nextSector = Planet.Current.NextSector() ?? Planet.Current.ActiveSector;
                if (nextSector == null) return;

                publishMoveToNextGameworldGameEvent.raise(0, nextSector);

                MoveToSector(nextSector);
        }

        private void AutomaticallyMoveSector(PlanetSector sector, Planet _)
        {
                // Reacts only when the destroyed sector is the active one.
                if (sector == Planet.Current.ActiveSector)
                {
                        MoveToNextSector();
                }
        }

        public void OnJumpToEvent(InputAction.CallbackContext context)
        {
                if (context.phase != InputActionPhase.Performed)
                        return;
                focusController.OnJumpToEventInput();
        }

        void Update()
        {
                // Example: at 60 fps the delta is about 0.0167 s, so with lerpSpeed 10 this is 1 −
                // 0.5^0.167 ≈ 0.109. Each frame then closes about 11% of the remaining gap.
                var lerpT = 1f - Mathf.Pow(0.5f, Time.unscaledDeltaTime * lerpSpeed);
                if (directMovementActive)
                {
                        // Rotates the input by the camera's yaw, so forward means the direction
                        // the camera faces.
                        Vector3 adjustedDirection = Quaternion.Euler(0, cam.transform.eulerAngles.y, 0) * movementInput;
                        // Normalising keeps only the direction, so diagonal input is not faster;
                        // the curve alone sets how fast.
                        var adjustedDirection2d = adjustedDirection._xz().normalized;
                        // Example: speed 20, curve value 1 and a 0.02 s frame move the target by
                        // 0.4 units.
                        targetPosition += adjustedDirection2d * movementSpeed.Value
                                                 * movementSpeedMappingCurve.Evaluate(movementInput.magnitude)
                                                 * Time.unscaledDeltaTime;
                }
                else
                {
                        var t = focusTarget._xz();
                        // The target eases toward the focus point, and the rig eases toward the
                        // target below, so the glide is smoothed twice.
                        targetPosition = Vector2.Lerp(targetPosition, t, lerpT);

                        // The callback fires within 0.1 units and is then cleared so it runs once.
                        // directMovementActive stays false, so the rig keeps holding the focus
                        // point until UnlockMovement.
                        if (Vector3.Distance(targetPosition, t) < 0.1f)
                        {
                                directMovementReachedCallback?.Invoke();
                                directMovementReachedCallback = null;
                        }
                }

                // With no planet or sector list this stays at float.MaxValue, so the check below
                // holds the rig where it is.
                var closestDist = float.MaxValue;

                if (Planet.Current != null && Planet.Current.PlanetSectors != null)
                {
                        foreach (var sector in Planet.Current.PlanetSectors)
                        {

                                var dist = Vector2.Distance(sector.transform.position._xz(), targetPosition);
                                if (dist < closestDist)
                                {
                                        closestDist = dist;
                                }
                        }
                }

                // A target more than 40 units from every sector is reset to the rig's current
                // position, which stops steering past that distance.
                if (closestDist > 40)
                {
                        targetPosition = transform.localPosition._xz();
                }

                // set new objectt position
                transform.localPosition = Vector2.Lerp(transform.localPosition._xz(), targetPosition, lerpT)._x0y();


                // set new camera zoom
                targetZoom = Mathf.Clamp(targetZoom + zoomInput * zoomSpeedFactor.Value * Time.unscaledDeltaTime,
                                                 minZoomValue.Value,
                                                 maxZoomValue.Value);
                // Steps the displayed zoom toward targetZoom through zoomMovement, using unscaled
                // time like the rest of Update.
                currentZoom = zoomMovement.nextValue(currentZoom, targetZoom, Time.unscaledDeltaTime);
                var zoomNormalized = Mathf.InverseLerp(minZoomValue.Value, maxZoomValue.Value, currentZoom);

                // ROTATION
                targetRotation += rotationInput * Time.unscaledDeltaTime * 100;
                // Held rotation turns at 100 degrees per second at full input. C#'s % keeps the
                // sign, so yaw stays within −360 to 360.
                targetRotation.y %= 360;
                targetRotation = new Vector2(Mathf.Clamp(targetRotation.x, rotationRange.x, rotationRange.y), targetRotation.y);

                var lerpTR = 1f - Mathf.Pow(0.5f, Time.unscaledDeltaTime * lerpSpeed);
                currentRotation.x = Mathf.Lerp(currentRotation.x, targetRotation.x, lerpTR);
                // LerpAngle takes the shortest way around, so yaw wrapping from 359 to 0 does not
                // spin the rig backwards.
                currentRotation.y = Mathf.LerpAngle(currentRotation.y, targetRotation.y, lerpTR);

                // Keeps the current roll and replaces only pitch and yaw.
                transform.localRotation = Quaternion.Euler(new Vector3(currentRotation.x, currentRotation.y, transform.localRotation.eulerAngles.z));

                publishZoom.Invoke(currentZoom);
                // The casts keep the camera's local x and y and set z to minus the zoom. For
                // example, a zoom of 30 puts the camera at local z −30.
                cam.transform.localPosition = (Vector3)(Vector2)cam.transform.localPosition - Vector3.forward * currentZoom;

                // publish new zoom
                GlobalEvents.PublishNormalizedZoomValue(MathHelper.normalize(minZoomValue.Value, maxZoomValue.Value, currentZoom));
        }

        public void OnMove(InputAction.CallbackContext context)
        {
                var mv = context.ReadValue<Vector2>();
                // The input's y becomes z; the value is kept until the next callback, so a zero on
                // release stops the movement.
                movementInput = new Vector3(mv.x, 0, mv.y);
        }

        public void OnZoom(InputAction.CallbackContext context)
        {
                float zoom = context.ReadValue<float>();

                // Anpassen des Ziel-Zoom-Werts
                targetZoom = Mathf.Clamp(targetZoom - zoom * zoomSpeedFactor.Value,
                                                 minZoomValue.Value,
                                                 maxZoomValue.Value);
        }

        public void OnConstantZoom(InputAction.CallbackContext context)
        {
                float zoom = context.ReadValue<float>();
                // Negated to match OnZoom's direction; Update applies it per second of unscaled
                // time.
                zoomInput = -zoom;
        }

        public void OnRotate(InputAction.CallbackContext context)
        {
                // Pitch clamping for this input happens in Update, not here.
                var rotationDelta = context.ReadValue<Vector2>() * 0.1f;

                targetRotation.x -= rotationDelta.y;
                targetRotation.y += rotationDelta.x;
                targetRotation.y %= 360f;
  
        }

        public void OnSetConstantRotation(InputAction.CallbackContext context)
        {
                var rotInput = context.ReadValue<Vector2>();

                // Vertical input drives pitch with its sign inverted, and horizontal input drives
                // yaw.
                rotationInput = new Vector2(-rotInput.y, rotInput.x);
        }

        public void OnResetPositionLocation(InputAction.CallbackContext context)
        {
                if (!context.performed) return;
                // Uses the same 45-degree pitch and yaw as MoveToSector.
                targetRotation = new Vector2(45, 45);
                // Sets the target to the origin when there is no current planet or active sector.
                targetPosition = Planet.Current?.ActiveSector?.transform.position._xz() ?? default;
        }
}
