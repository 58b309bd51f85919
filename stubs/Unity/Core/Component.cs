// Stand-in for the Unity engine: not the engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A part of a GameObject. Lifecycle messages are found by name (see EngineLoop).</summary>
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, started, enabledSent;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string tag) => go.tag == tag;
        internal bool IsEnabled => !(this is Behaviour b) || b.enabledFlag;

        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public void GetComponents(Type type, List<Component> results) => go.GetComponents(type, results);
        public bool TryGetComponent<T>(out T component) => go.TryGetComponent(out component);
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => go.GetComponentInParent<T>(includeInactive);
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => go.GetComponentsInParent<T>(includeInactive);
    }

    /// <summary>A component that can be switched on and off (OnEnable/OnDisable).</summary>
    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (value) EngineLoop.Enable(this);
                else EngineLoop.Disable(this);
            }
        }

        public bool isActiveAndEnabled => enabledFlag && go.activeInHierarchy;
    }

    /// <summary>Base of game scripts: coroutines and delayed method calls.</summary>
    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine up to its first yield at once; refused while the GameObject is inactive.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!go.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            EngineLoop.coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && ReferenceEquals(routine.owner, this)) routine.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (var c in EngineLoop.coroutines)
            {
                if (ReferenceEquals(c.owner, this)) c.done = true;
            }
        }

        /// <summary>Calls the method named after time seconds of game time.</summary>
        public void Invoke(string methodName, float time) =>
            EngineLoop.invocations.Add(new EngineLoop.Invocation(this, methodName, Time.time + time, 0f));

        /// <summary>
        /// If no parameterless method has this name, nothing happens when the call is due, because
        /// Send returns on a null method; Unity logs an error that the method couldn't be called.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            EngineLoop.invocations.Add(new EngineLoop.Invocation(this, methodName, Time.time + time, repeatRate));

        public void CancelInvoke() => EngineLoop.invocations.RemoveAll(i => ReferenceEquals(i.owner, this));
    }

    /// <summary>A data asset; gets Awake and OnEnable when created.</summary>
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Reflect.New(type);
            Reflect.FillDefaults(so);
            EngineLoop.Send(so, Messages.Of(type).Awake);
            EngineLoop.Send(so, Messages.Of(type).OnEnable);
            return so;
        }
    }
}
