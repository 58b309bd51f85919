/*
 * Moves a fixed pool of particles as drones that shuttle back and forth between the start and end
 * transforms of a list of routes. Awake allocates persistent native arrays, gives each particle a
 * random speed, offset and pause, and emits all particles at once. Update copies the route
 * endpoints and the live particles into those arrays and schedules a Burst job over every
 * particle. LateUpdate waits for that job and writes the particles back to the system. Main thread
 * and job share the arrays, so the job must complete before they are reused or disposed.
 */
using System;
using System.Collections.Generic;
using Unity.Burst;
using Unity.Collections;
using Unity.Jobs;
using UnityEngine;

public class DroneController : MonoBehaviour
{
    // Per Particle/Drone Data
    // stored in job sequential public arrays, because Unity is to stupid to support a simple struct with multiple data inside
    public struct PerParticleIn
    {
        /// <summary>
        /// Fraction of the route covered per second, not a world speed: 0.5 crosses a route in 2
        /// seconds.
        /// </summary>
        public float speed;
        /// <summary>
        /// Fixed per-drone offset added to every target point, so drones on one route do not stack.
        /// </summary>
        public Vector3 positionVariance;
        public float pauseTimerBaseValue;
    }
    public struct PerParticleOut
    {
        public Vector3 velocity;
        /// <summary>
        /// 0 at the route start and 1 at its end.
        /// </summary>
        public float progressOnRoute;
        /// <summary>
        /// Either 1 or -1; flipped at each end of the route.
        /// </summary>
        public float direction;
        /// <summary>
        /// Counts down while paused; once it expires it is refilled with the length of the next
        /// pause.
        /// </summary>
        public float remainingPauseTime;
        public bool paused;
    }
    [BurstCompile]
    public struct ComputeParticlesJob : IJobParallelFor
    {
        [ReadOnly] public NativeArray<PerParticleIn> particleIn;
        [ReadOnly] public NativeArray<PerRouteIn> perRouteIn;    // perRoute data passed alongside particle array
        public int routesCount;
        public int countPerRoute;
        public NativeArray<PerParticleOut> particleOut;
        public NativeArray<ParticleSystem.Particle> particles;
        public float smoothTime;
        public float maxSpeed;
        public float deltaTime;
        public Vector3 modelUp;
        [ReadOnly] public NativeArray<float> heightCurve;
        public float perRoutePauseMultiplier;
        public float heightCurveMultiplier;
        public Vector3 defaultPosition;
        
        public void Execute(int index)
        {
            PerParticleIn pin = particleIn[index];
            ParticleSystem.Particle p = particles[index];
            PerParticleOut pout = particleOut[index];

            // Drones fill routes in blocks: with countPerRoute 5, index 12 gives route 2.
            var routeIndex = Mathf.FloorToInt(index / (float)countPerRoute);
            var routeData = perRouteIn[routeIndex];

            // Drones past the last filled block get no route: with 2 routes and countPerRoute 5,
            // indices 10 and up are parked at defaultPosition and hidden.
            if (routesCount == 0 || index >= routesCount * countPerRoute)
            {   // return and dont render drone if there is no route assigned
                p.SetMeshIndex(1);
                p.remainingLifetime = 0;
                p.position = defaultPosition;
                pout.progressOnRoute = 0;
                pout.velocity = Vector3.zero;
                particles[index] = p;
                particleOut[index] = pout;
                return;
            }
            if (pout.paused)
            {   
                pout.remainingPauseTime -= deltaTime;
                
                if (pout.remainingPauseTime <= 0)
                {   // timer over, choose new path
                    // Refills the timer for the next pause, which grows with the route count: base
                    // 2, 3 routes and multiplier 0.5 give 2 + (1 + 1.5) = 4.5 seconds. Only the
                    // first pause, set in init, is the bare base value.
                    pout.remainingPauseTime = pin.pauseTimerBaseValue + (1 + routesCount * perRoutePauseMultiplier);
                    // The drone is shown again and falls through to the movement code in this same
                    // frame.
                    p.SetMeshIndex(0);
                    pout.paused = false;
                }
                else
                {   // do nothing
                    p.remainingLifetime = 0;
                    pout.velocity = Vector3.zero;
                    p.SetMeshIndex(1);
                    particles[index] = p;
                    particleOut[index] = pout;
                    return;
                }
            }

            // With speed 0.5, direction 1 and deltaTime 0.02, progress grows by 0.01 per frame.
            float newProgress = pout.progressOnRoute + pin.speed * pout.direction * deltaTime;
            
            if (newProgress >= 1)
            {   // end of path, switch direction & hide drone
                // Reaching either end clamps progress, snaps the drone to that endpoint, hides it
                // and reverses its direction, so after the pause it flies back along the same
                // route.
                pout.paused = true;
                pout.direction *= -1;
                p.position = routeData.endPosition;
                pout.velocity = Vector3.zero;
                newProgress = 1;
                p.remainingLifetime = 0;
            }
            else if (newProgress <= 0)
            {   // start of path, switch direction & hide drone
                pout.paused = true;
                pout.direction *= -1;
                p.position = routeData.startPosition;
                pout.velocity = Vector3.zero;
                newProgress = 0;
                p.remainingLifetime = 0;
            }
            else
            {   // move drone over path
                Vector3 v = pout.velocity;
                Vector3 prevPos = p.position;
                // The target is the straight-line point at the current progress. The height curve
                // and the offset are added on top of it.
                Vector3 target = MathHelper.Lerp3D(routeData.startPosition, routeData.endPosition, newProgress);
                
                // The curve index is floor(progress * samples), clamped: with 10 samples, progress
                // 0.37 reads sample 3, which init took at curve time 0.3.
                target += new Vector3(
                    pin.positionVariance.x,
                    heightCurve[Mathf.Clamp(Mathf.FloorToInt(newProgress * heightCurve.Length), 0, heightCurve.Length - 1)] * heightCurveMultiplier + pin.positionVariance.y,
                    pin.positionVariance.z);
                // SmoothDamp starts from the position read back from the system, so the drone
                // trails its target. The velocity is kept in particleOut so the damping carries on
                // from frame to frame.
                p.position = Vector3.SmoothDamp(p.position, target, ref v, smoothTime, maxSpeed, deltaTime);
                
                pout.velocity = v;
                Vector3 moveDirection = (p.position - prevPos);
                // Tiny steps would give a degenerate look direction, so the last rotation is kept.
                if(moveDirection.magnitude >= 0.001) // no rotation when not moving
                    p.rotation3D = Quaternion.LookRotation(moveDirection, modelUp).eulerAngles;
                p.remainingLifetime = 1;
            }

            pout.progressOnRoute = newProgress;
            particles[index] = p;
            particleOut[index] = pout;
        }
    }
    /// <summary>
    /// Filled by Update in the same order as the routes list, so a route's place in the list
    /// decides which block of drones flies it.
    /// </summary>
    public struct PerRouteIn
    {
        public Vector3 startPosition;
        public Vector3 endPosition;
    }

    // single data per particle
    [SerializeField] private int maxCount;
    /// <summary>
    /// Number of consecutive particle indices assigned to each route.
    /// </summary>
    [SerializeField] private int countPerRoute;
    [SerializeField] private ParticleSystem particleSys;
    [SerializeField] private FloatVariableReference minSpeed, maxSpeed;
    [SerializeField] private FloatVariableReference positionVarianceMin, positionVarianceMax;
    [SerializeField] private float smoothMaxSpeed;
    [SerializeField] private float smoothTime;
    [SerializeField] private FloatVariableReference minPause, maxPause;
    [SerializeField] private FloatVariableReference perRoutePauseMultiplier;
    /// <summary>
    /// Buffer swapped with the particle system each frame. The job reads positions and mesh indices
    /// from it and writes them back.
    /// </summary>
    NativeArray<ParticleSystem.Particle> m_Particles;

    // single data per route
    [SerializeField] private List<Route> routes;

    // job related
    NativeArray<PerParticleIn> perParticleIn;
    NativeArray<PerRouteIn> perRouteIn;
    NativeArray<PerParticleOut> perParticleOut;
    NativeArray<float> sampledHeightCurve;
    private bool _initialized;
    private bool _zeroRoutesInit;
    /// <summary>
    /// Tells LateUpdate that a job handle has been scheduled at least once.
    /// </summary>
    private bool _firstUpdateDone;
    private JobHandle _jobHandle;
    /// <summary>
    /// Inner-loop batch count passed to Schedule.
    /// </summary>
    [SerializeField] private int batchSize;
    [SerializeField] private Vector3 modelUp;
    private Vector3 modelUpNormalized;
    [SerializeField] private AnimationCurve heightCurve;
    /// <summary>
    /// Number of evenly spaced samples taken from heightCurve in init. The job reads only these
    /// samples, never the curve itself.
    /// </summary>
    [SerializeField] private int curveSamples;
    [SerializeField] private float heightCurveMultiplier = 1f;
    private Vector3 _defaultPosition;

    // define routes for drones to follow. Needs at least 1 route
    [System.Serializable]
    public class Route
    {
        /// <summary>
        /// The endpoints are transforms read again in every Update, so moving them moves the route
        /// while drones are flying it.
        /// </summary>
        public Route(Transform start, Transform end)
        {
            Start = start;
            End = end;
        }
        
        [SerializeField] private Transform _start;
        public Transform Start { get => _start; set => _start = value; }
        [SerializeField] private Transform _end;
        public Transform End { get => _end; set => _end = value; }
    }

    private void Awake()
    {
        init();
        _initialized = true;
    }

    /// <summary>
    /// Besides parking the particles, the position becomes the fallback the job uses for drones
    /// without a route and for routes with a missing endpoint.
    /// </summary>
    public void setStartPointForDrones(Vector3 position)
    {
        _defaultPosition = position;
        for (int i = 0; i < maxCount; i++) // set start position for all particles, not only the ones on routes
        {
            var p = m_Particles[i];
            p.position = position;
            m_Particles[i] = p;

        }
        // Written back to the system, since Update reads the particles from it.
        particleSys.SetParticles(m_Particles);
    }

    private void init()
    {
        particleSys.Stop();

        var mainModule = particleSys.main;
        // The system is capped at exactly the number of slots the native arrays hold, and init
        // emits one particle for each of them.
        mainModule.maxParticles = maxCount;

        modelUpNormalized = modelUp.normalized;
        
        m_Particles = new NativeArray<ParticleSystem.Particle>(maxCount, Allocator.Persistent);
        
        // job related
        perParticleIn = new NativeArray<PerParticleIn>(maxCount, Allocator.Persistent);
        perParticleOut = new NativeArray<PerParticleOut>(maxCount, Allocator.Persistent);
        // Sized by maxCount, not by the route count, and indexed by route number in Update and in
        // the job.
        perRouteIn = new NativeArray<PerRouteIn>(maxCount, Allocator.Persistent);
        sampledHeightCurve = new NativeArray<float>(curveSamples, Allocator.Persistent);


        for (int i = 0; i < maxCount; i++)
        {
            // get base pause for particle
            float pauseBaseValue = UnityEngine.Random.Range(minPause.Value, maxPause.Value);
            
            // emit particle and initialize some of the values
            var emitParams = new ParticleSystem.EmitParams();
            perParticleIn[i] = new PerParticleIn
            {
                speed = UnityEngine.Random.Range(minSpeed.Value, maxSpeed.Value),
                positionVariance = new Vector3(UnityEngine.Random.Range(positionVarianceMin.Value, positionVarianceMax.Value), UnityEngine.Random.Range(positionVarianceMin.Value, positionVarianceMax.Value),UnityEngine.Random.Range(positionVarianceMin.Value, positionVarianceMax.Value)),
                pauseTimerBaseValue = pauseBaseValue
            };
            // Every drone starts paused at the route start with its own random pause, so the
            // drones leave at staggered times.
            perParticleOut[i] = new PerParticleOut
            {
                progressOnRoute = 0,
                direction = 1,
                paused = true,
                remainingPauseTime = pauseBaseValue
            };
            particleSys.Emit(emitParams, 1);
        }

        // pre sample animationcurve
        for (int i = 0; i < curveSamples; i++)
        {   // "Evaluate" the animation curve
            // Sample i is taken at time i / curveSamples, so the last sample lies just short of
            // curve time 1.
            sampledHeightCurve[i] = heightCurve.Evaluate(1 / (float)curveSamples * i);
        }

    }

    void OnDestroy()
    {
        // The job may still be using these arrays, so it must finish before they are disposed.
        _jobHandle.Complete();
        perRouteIn.Dispose();
        perParticleIn.Dispose();
        perParticleOut.Dispose();
        m_Particles.Dispose();
        sampledHeightCurve.Dispose();
    }


    void Update()
    {
        if (!_initialized) return;                          // wait until every variable is initialized in Awake()
        if (routes.Count == 0 && _zeroRoutesInit) return;   // move drones also when in pause mode
        
        for (int j = 0; j < routes.Count; j++)              // per route data -> one for every unique path a drone can be on
        {
            // A route with a missing endpoint collapses to the default position, so its drones
            // stay there rather than reading a destroyed transform.
            if(routes[j].Start == null || routes[j].End == null)
            {
                perRouteIn[j] = new PerRouteIn
                {
                    startPosition = _defaultPosition,
                    endPosition = _defaultPosition,
                };
                continue;
            }
            
            
            perRouteIn[j] = new PerRouteIn
            {
                startPosition = routes[j].Start.position,
                endPosition = routes[j].End.position,
            };
        }
        
        // get current particle data, because this contains the mesh index 
        particleSys.GetParticles(m_Particles);

        var particleUpdate = new ComputeParticlesJob
        {
            particleIn = perParticleIn,
            particleOut = perParticleOut,
            particles = m_Particles,
            perRouteIn = perRouteIn,
            routesCount = routes.Count,
            smoothTime = smoothTime,
            maxSpeed = smoothMaxSpeed,
            deltaTime = Time.deltaTime,
            modelUp = modelUpNormalized,
            countPerRoute = countPerRoute,
            heightCurve = sampledHeightCurve,
            heightCurveMultiplier = heightCurveMultiplier,
            defaultPosition = _defaultPosition,
            perRoutePauseMultiplier = perRoutePauseMultiplier.Value,
        };

        // One job iteration runs for every particle slot, including the slots that end up hidden.
        _jobHandle = particleUpdate.Schedule(maxCount, batchSize);

        _firstUpdateDone = true;
        // After a single pass that hides every drone, Update stops scheduling until a route is
        // added again.
        if (routes.Count == 0)           // set flag, that this Update() was with routes size == 0
        {
            _zeroRoutesInit = true;
            return;
        }
        _zeroRoutesInit = false;        // reset flag that this update data was with routes size == 0
    }

    void LateUpdate()
    {
        if (!_initialized) return;                  // only use Job parallel results when initialized 
        if (!_firstUpdateDone) return;              // job is empty if update() is still running
        _jobHandle.Complete();                  
        particleSys.SetParticles(m_Particles);      // apply particle data
    }

    /// <summary>
    /// Duplicates are ignored; Route has no equality override, so this is a reference comparison.
    /// </summary>
    public void addRoute(Route route)
    {
        if (routes.Contains(route))
        {
            return;
        }
        routes.Add(route);
    }

    /// <summary>
    /// Removing a route shifts later routes to lower indices, so their drone blocks move to
    /// different routes.
    /// </summary>
    public void removeRoute(Route route)
    {
        if (!routes.Contains(route))
        {
            return;
        }
        routes.Remove(route);
    }
}
