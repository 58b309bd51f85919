// Stand-in for the Unity engine: not the engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>
    /// Listeners of an event. Persistent ones stand for the inspector's entries: Instantiate copies
    /// them (a listener on an object of the copied tree is bound to its copy). AddListener ones are
    /// runtime only and are not copied. Invoke calls persistent ones first.
    /// </summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<Delegate> persistentCalls = new List<Delegate>();
        [NonSerialized] private List<Delegate> calls;

        private List<Delegate> Calls => calls ?? (calls = new List<Delegate>());

        protected void AddCall(Delegate call, bool persistent) => (persistent ? persistentCalls ?? (persistentCalls = new List<Delegate>()) : Calls).Add(call);

        protected void RemoveCall(Delegate call) => Calls.RemoveAll(c => c.Equals(call));

        protected Delegate[] CurrentCalls() => (persistentCalls ?? new List<Delegate>()).Concat(Calls).ToArray();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddCall(call, false);
        public void RemoveListener(UnityAction call) => RemoveCall(call);

        /// <summary>Host-facing: a listener as a scene's inspector entry would set it.</summary>
        public void AddPersistentListener(UnityAction call) => AddCall(call, true);

        public void Invoke()
        {
            foreach (UnityAction call in CurrentCalls()) call();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddCall(call, false);
        public void RemoveListener(UnityAction<T0> call) => RemoveCall(call);
        public void AddPersistentListener(UnityAction<T0> call) => AddCall(call, true);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in CurrentCalls()) call(arg0);
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => AddCall(call, false);
        public void RemoveListener(UnityAction<T0, T1> call) => RemoveCall(call);
        public void AddPersistentListener(UnityAction<T0, T1> call) => AddCall(call, true);

        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (UnityAction<T0, T1> call in CurrentCalls()) call(arg0, arg1);
        }
    }
}

namespace UnityEngine.Pool
{
    /// <summary>Reuses cleared collections.</summary>
    public class CollectionPool<TCollection, TItem> where TCollection : class, ICollection<TItem>, new()
    {
        private static readonly Stack<TCollection> pool = new Stack<TCollection>();

        public static TCollection Get() => pool.Count > 0 ? pool.Pop() : new TCollection();

        public static void Release(TCollection toRelease)
        {
            toRelease.Clear();
            pool.Push(toRelease);
        }
    }
}

namespace UnityEngine.Assertions
{
    /// <summary>The game only names this namespace in using directives; no assertion is called.</summary>
    public static class Assert { }
}
