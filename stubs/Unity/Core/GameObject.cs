// Stand-in for the Unity engine: not the engine.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>A node of the scene: a Transform plus components, active or not.</summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true;
        internal SceneData sceneData;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool rect)
        {
            this.name = name;
            sceneData = SceneManager.active;
            transform = rect ? new RectTransform() : new Transform();
            transform.go = this;
            components.Add(transform);
            EngineLoop.objects.Add(this);
        }

        public Transform transform { get; internal set; }
        public GameObject gameObject => this;
        public Scene scene => new Scene { data = sceneData };
        /// <summary>
        /// Any string is accepted as a tag here, whereas Unity throws when the tag is not defined
        /// in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool CompareTag(string tag) => this.tag == tag;
        public bool activeSelf => activeFlag;
        public bool activeInHierarchy => activeFlag && (transform.parentRef is null || transform.parentRef.go.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeFlag == value) return;
            bool was = activeInHierarchy;
            activeFlag = value;
            EngineLoop.ActivationChanged(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds the [RequireComponent]s first; Awake and OnEnable run at once when active.</summary>
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(transform is RectTransform)) transform.ReplaceWithRect();
                return transform;
            }
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (var r in required.types)
                {
                    if (r != null && !r.IsAbstract && GetComponent(r) is null) AddComponent(r);
                }
            }
            var c = (Component)Reflect.New(type);
            c.go = this;
            components.Add(c);
            Reflect.FillDefaults(c);
            if (activeInHierarchy)
            {
                EngineLoop.Awaken(c);
                EngineLoop.Enable(c);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
            {
                if (c is T t) return t;
            }
            return default;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public void GetComponents(Type type, List<Component> results)
        {
            results.Clear();
            results.AddRange(components.Where(type.IsInstanceOfType));
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false) => Below<T>(includeInactive, true).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Below<T>(includeInactive, false).ToArray();

        public T GetComponentInParent<T>(bool includeInactive = false) => Above<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInParent<T>(bool includeInactive = false) => Above<T>(includeInactive).ToArray();

        /// <summary>The first active GameObject with this name.</summary>
        public static GameObject Find(string name) =>
            EngineLoop.objects.FirstOrDefault(g => !g.destroyed && g.name == name && g.activeInHierarchy);

        /// <summary>Depth first from this object; inactive objects only with includeInactive.</summary>
        private List<T> Below<T>(bool includeInactive, bool firstOnly)
        {
            var found = new List<T>();
            if (includeInactive || activeInHierarchy) Collect(this, includeInactive, firstOnly, found);
            return found;
        }

        private static bool Collect<T>(GameObject go, bool includeInactive, bool firstOnly, List<T> found)
        {
            foreach (var c in go.components)
            {
                if (!(c is T t)) continue;
                found.Add(t);
                if (firstOnly) return true;
            }
            foreach (var child in go.transform.children)
            {
                if ((includeInactive || child.go.activeFlag) && Collect(child.go, includeInactive, firstOnly, found)) return true;
            }
            return false;
        }

        private IEnumerable<T> Above<T>(bool includeInactive)
        {
            for (var t = transform; t is not null; t = t.parentRef)
            {
                if (!includeInactive && !t.go.activeInHierarchy) continue;
                foreach (var c in t.go.components.OfType<T>()) yield return c;
            }
        }
    }
}
