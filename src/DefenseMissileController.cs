/*
 * Flies a missile from its spawn point to where its target is projected to be after flightDuration
 * seconds, then reports arrival. init must set the target before Start runs, because Start fixes
 * the start point and the interception point once. Update advances a normalized time t and shapes
 * the horizontal approach and the overall progress with two curves. When t reaches 1, it invokes
 * TargetReached, detaches the engine particles, sets their emission rate to zero and hands them to
 * DestroyAfterTime.
 */
using UnityEngine;

public class DefenseMissileController : MonoBehaviour
{
    [SerializeField] private AnimationCurve xzInfluenceCurve;
    [SerializeField] private AnimationCurve speedCurve;

    private IInterceptableObject _target;
    
    
    [SerializeField] public float flightDuration;

    /// <summary>
    /// Normalized flight progress: 0 at launch and 1 on arrival.
    /// </summary>
    private float t = 0;
    private float tPerSecond;
    private Vector3 startPoint;

    private bool targetReachedState;

    [SerializeField] private Transform engineParticleSystem;

    System.Action<IInterceptableObject> targetReached;
    public System.Action<IInterceptableObject> TargetReached
    {get => targetReached; set => targetReached = value;}
    
    private Vector3 interceptiontarget;

    public void init(IInterceptableObject target)
    {
        _target = target;
    }

    private void Start()
    {
        // A flightDuration of 2 gives 0.5 per second, so t reaches 1 after two seconds.
        tPerSecond = 1f / flightDuration;

        startPoint = transform.position;

        targetReachedState = false;
        
        // Computed only once, so the missile does not follow any later movement of the target.
        interceptiontarget = _target.ProjectedPosition(flightDuration);
    

    }

    void Update()
    {
        if(targetReachedState)
        {
            return;
        }
        float delta = tPerSecond * Time.deltaTime;
        t += delta;
        
        //Position
        var influence = xzInfluenceCurve.Evaluate(t);
        
        var target = interceptiontarget;

        // Only x and z are blended by the influence curve, while y is taken straight from the
        // target; speedCurve then moves the missile from the start toward this point.
        var xzTarget = new Vector3(Mathf.Lerp(startPoint.x, target.x, influence),
                                    target.y,
                                    Mathf.Lerp(startPoint.z, target.z, influence)
        );
        //Position
        var oldPosition = transform.position;
        
        transform.position = Vector3.Lerp(startPoint,xzTarget,speedCurve.Evaluate(t));

        //Rotation
        var direction = transform.position - oldPosition;
        // Points the missile's up axis along the distance it moved this frame.
        transform.up = direction;
        
        //Destroy
        if(t >= 1)
        {
            // A handler must be assigned before arrival, because invoking a null delegate throws.
            targetReached.Invoke(_target);
            targetReachedState = true;
            
            // Detached with its world position kept, so the trail no longer follows the missile
            // and its already emitted particles stay where they are.
            engineParticleSystem.SetParent(null, true);
            var emitter = engineParticleSystem.GetComponentInChildren<ParticleSystem>().emission;
            emitter.rateOverTime = 0;
            
            DestroyAfterTime.createFor(engineParticleSystem.gameObject);
        }
    }
}
