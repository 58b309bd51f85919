/*
 * Animates parts of a building in step with its activity: each rotation config spins its target
 * about one local axis, and each scale config stretches its target along one axis. Both pass their
 * target value through the config's SmoothFloatMovement and keep the smoothed result in LastValue
 * between frames, which Start seeds before the first Update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AbstractBuilding))]
public class BuildingMovementController : MonoBehaviour
{
    [SerializeField]
    private List<MovementConfig> _rotations;
    [SerializeField]
    private List<MovementConfig> _scales;
    private AbstractBuilding _building;

    private void Awake()
    {
        _building = GetComponent<AbstractBuilding>();
    }

    /// <summary>
    /// Smoothing starts from rest for rotations (their value is a per-frame step) and from the
    /// current scale for scales, so the first frames do not jump.
    /// </summary>
    private void Start()
    {
        foreach (MovementConfig config in _rotations)
        {
            config.LastValue = 0;
        }
        foreach (MovementConfig config in _scales)
        {
            switch (config.Axis)
            {
                case MovementConfig.AxisType.X:
                    config.LastValue = config.Target.localScale.x;
                    break;
                case MovementConfig.AxisType.Y:
                    config.LastValue = config.Target.localScale.y;
                    break;
                case MovementConfig.AxisType.Z:
                    config.LastValue = config.Target.localScale.z;
                    break;
            }
        }
    }

    private void Update()
    {
        foreach (MovementConfig config in _rotations)
        {
            // The value is a per-frame angle scaled by frame time, so speed does not depend on
            // frame rate; e.g. multiplier 3 at full activity and 60 fps aims for 0.05 degrees per
            // frame, 3 degrees per second, added to the current rotation.
            config.LastValue = config.SmoothMovement.nextValue(config.LastValue, config.Multiplier * Time.deltaTime * _building.NormalizedActivityValue);
            Transform target = config.Target;
            var axisvec = config.Axis switch
            {
                MovementConfig.AxisType.X => Vector3.right,
                MovementConfig.AxisType.Y => Vector3.up,
                MovementConfig.AxisType.Z => Vector3.forward,
                _ => throw new ArgumentOutOfRangeException()
            };
            target.Rotate(axisvec, config.LastValue, Space.Self);
        }
        foreach (MovementConfig config in _scales)
        {
            // Scale is absolute rather than per frame: the target on the axis is multiplier times
            // activity, e.g. 3 × 0.5 gives 1.5, and an idle building shrinks that axis toward 0
            // while the other axes keep their size.
            config.LastValue = config.SmoothMovement.nextValue(config.LastValue, config.Multiplier * _building.NormalizedActivityValue);
            Transform target = config.Target;
            var scale = config.Axis switch
            {
                MovementConfig.AxisType.X => new Vector3(config.LastValue, config.Target.localScale.y, config.Target.localScale.z),
                MovementConfig.AxisType.Y => new Vector3(config.Target.localScale.x, config.LastValue, config.Target.localScale.z),
                MovementConfig.AxisType.Z => new Vector3(config.Target.localScale.x, config.Target.localScale.y, config.LastValue),
                _ => throw new ArgumentOutOfRangeException()
            };
            target.localScale = scale;
        }
    }

    [Serializable]
    public class MovementConfig
    {
        [SerializeField]
        private Transform target;
        [SerializeField]
        private AxisType axis;
        /// <summary>
        /// Degrees per second for rotations, or the target scale at full activity for scales.
        /// </summary>
        [SerializeField]
        private float multiplier = 3;
        [SerializeField]
        private SmoothFloatMovement _smoothMovement;
        /// <summary>
        /// Runtime smoothing state; it is not serialized, so Start sets it.
        /// </summary>
        private float _lastValue;
        public SmoothFloatMovement SmoothMovement => _smoothMovement;
        public float LastValue
        {
            get => _lastValue;
            set => _lastValue = value;
        }
        public Transform Target => target;
        public float Multiplier => multiplier;
        public AxisType Axis => axis;

        public enum AxisType
        {
            X,
            Y,
            Z,
        }
    }
}
