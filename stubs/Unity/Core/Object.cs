// Stand-in for the Unity engine: not the engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Base of everything the engine owns. A destroyed object compares equal to null.</summary>
    public class Object
    {
        private static int nextId;
        private readonly int id = ++nextId;
        private string objectName = "";
        internal bool destroyed;

        /// <summary>A component's name is its GameObject's name.</summary>
        public string name
        {
            get => this is Component c && c.go is not null ? c.go.name : objectName;
            set
            {
                if (this is Component c && c.go is not null) c.go.name = value;
                else objectName = value;
            }
        }

        public override string ToString() => $"{name} ({GetType().FullName})";

        public override bool Equals(object other) => other is Object o ? this == o : other is null && destroyed;

        public override int GetHashCode() => id;

        /// <summary>Two objects are equal when they are the same one; a destroyed one also equals null.</summary>
        public static bool operator ==(Object a, Object b)
        {
            if (a is null) return b is null || b.destroyed;
            return b is null ? a.destroyed : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        /// <summary>Destroys at the end of the frame, or t seconds of game time later.</summary>
        public static void Destroy(Object obj, float t = 0f) => EngineLoop.ScheduleDestroy(obj, t);

        public static void DestroyImmediate(Object obj) => EngineLoop.DestroyNow(obj);

        /// <summary>Each object, then its components; the type is tested before the walk up the parents that activity takes.</summary>
        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
        {
            var found = new List<T>();
            foreach (var g in EngineLoop.objects)
            {
                if (g.destroyed) continue;
                int before = found.Count;
                if (g is T self) found.Add(self);
                foreach (var c in g.components)
                    if (c is T match) found.Add(match);
                if (found.Count > before && !includeInactive && !g.activeInHierarchy)
                    found.RemoveRange(before, found.Count - before);
            }
            return found.ToArray();
        }

        public static T FindObjectOfType<T>(bool includeInactive = false) where T : Object =>
            FindObjectsOfType<T>(includeInactive).FirstOrDefault();

        public static T Instantiate<T>(T original) where T : Object =>
            Cloner.Clone(original, null, true, null, default);

        public static T Instantiate<T>(T original, Transform parent) where T : Object =>
            Cloner.Clone(original, parent, false, null, default);

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object =>
            Cloner.Clone(original, parent, worldPositionStays, null, default);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Cloner.Clone(original, null, true, position, rotation);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            Cloner.Clone(original, parent, true, position, rotation);
    }
}
