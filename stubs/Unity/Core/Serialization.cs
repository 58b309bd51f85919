// Stand-in for the Unity engine: not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Unity's serialization rules, used by Instantiate and to give new scripts the defaults a
    /// scene would: public or [SerializeField] fields of serializable types. All fields of the
    /// stand-in's own classes count (readonly too: an engine object copies its whole state) unless [NonSerialized].
    /// </summary>
    internal static class Reflect
    {
        internal static readonly Assembly Core = typeof(Object).Assembly;
        internal static readonly HashSet<Type> EngineBases = new HashSet<Type>
        {
            typeof(object), typeof(ValueType), typeof(Object), typeof(Component), typeof(Behaviour),
            typeof(MonoBehaviour), typeof(ScriptableObject),
        };
        private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static IEnumerable<FieldInfo> SerializedFields(Type type, bool gameOnly)
        {
            for (var t = type; t != null && !EngineBases.Contains(t) && !(gameOnly && t.Assembly == Core); t = t.BaseType)
            {
                foreach (var f in t.GetFields(Fields))
                {
                    if (IsSerialized(f)) yield return f;
                }
            }
        }

        private static bool IsSerialized(FieldInfo f)
        {
            bool core = f.DeclaringType.Assembly == Core;
            if (f.IsNotSerialized || f.IsInitOnly && !core) return false;
            if (f.IsDefined(typeof(SerializeReference), false)) return true;
            return (core || f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType, core);
        }

        private static bool Serializable(Type t, bool core)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Element types are checked recursively, so jagged arrays and lists of lists count as
            // serialized here, while Unity's serializer skips such nested containers.
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType(), core);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0], core);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>)) return core;
            return !typeof(Delegate).IsAssignableFrom(t) && !t.IsInterface && !t.IsAbstract
                && (t.Assembly == Core || t.IsSerializable && !(t.Namespace ?? "").StartsWith("System"));
        }

        /// <summary>A new instance through the parameterless constructor (field initializers run), else a blank one.</summary>
        internal static object New(Type t) =>
            t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) is ConstructorInfo c
                ? c.Invoke(null)
                : FormatterServices.GetUninitializedObject(t);

        /// <summary>Null serialized fields of game classes get what deserializing a scene gives: "", empty arrays and lists, new plain objects.</summary>
        internal static void FillDefaults(object obj, int depth = 0)
        {
            foreach (var f in SerializedFields(obj.GetType(), true))
            {
                var type = f.FieldType;
                var value = f.GetValue(obj);
                if (typeof(Object).IsAssignableFrom(type) || f.IsDefined(typeof(SerializeReference), false) || depth > 7) continue;
                if (value == null)
                {
                    value = type == typeof(string) ? "" : type.IsArray ? Array.CreateInstance(type.GetElementType(), 0) : New(type);
                    if (!(value is IList)) FillDefaults(value, depth + 1);
                    f.SetValue(obj, value);
                }
                else if (type.IsValueType && !type.IsPrimitive && !type.IsEnum && type.Assembly != Core)
                {
                    FillDefaults(value, depth + 1);
                    f.SetValue(obj, value);
                }
            }
        }
    }

    /// <summary>
    /// Instantiate: a deep copy of a GameObject tree (or of an asset). References to objects
    /// inside the copied tree point to their copies; other engine objects are kept.
    /// </summary>
    internal sealed class Cloner
    {
        private sealed class ByReference : IEqualityComparer<object>
        {
            public new bool Equals(object a, object b) => ReferenceEquals(a, b);
            public int GetHashCode(object o) => RuntimeHelpers.GetHashCode(o);
        }

        private readonly Dictionary<object, object> map = new Dictionary<object, object>(new ByReference());
        private readonly List<(Component src, Component dst)> pairs = new List<(Component, Component)>();

        internal static T Clone<T>(T original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion rotation) where T : Object
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var cloner = new Cloner();
            var source = original as GameObject ?? (original as Component)?.go;
            if (source is null)
            {
                var copy = (Object)New(original.GetType());
                cloner.map[original] = copy;
                cloner.CopyFields(original, copy);
                copy.name = original.name + "(Clone)";
                AfterDeserialize(copy);
                if (copy is ScriptableObject)
                {
                    EngineLoop.Send(copy, Messages.Of(copy.GetType()).Awake);
                    EngineLoop.Send(copy, Messages.Of(copy.GetType()).OnEnable);
                }
                return (T)copy;
            }

            var root = cloner.CopyTree(source);
            foreach (var (src, dst) in cloner.pairs)
            {
                cloner.CopyFields(src, dst);
                if (src is Behaviour b) ((Behaviour)dst).enabledFlag = b.enabledFlag;
            }
            root.name = source.name + "(Clone)";
            Transform rt = root.transform, st = source.transform;
            if (parent is not null) rt.Attach(parent);
            if (position.HasValue)
            {
                rt.position = position.Value;
                rt.rotation = rotation;
            }
            else if (worldPositionStays)
            {
                rt.position = st.position;
                rt.rotation = st.rotation;
                rt.ls = parent is null ? st.lossyScale : Transform.Divide(st.lossyScale, parent.lossyScale);
            }
            foreach (var (_, dst) in cloner.pairs) AfterDeserialize(dst);
            if (root.activeInHierarchy) EngineLoop.Activate(root);
            return original is GameObject ? (T)(Object)root : (T)cloner.map[original];
        }

        private static object New(Type t) => Reflect.New(t);

        private static void AfterDeserialize(Object o)
        {
            try
            {
                (o as ISerializationCallbackReceiver)?.OnAfterDeserialize();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        /// <summary>Builds the GameObjects and blank components, without any messages.</summary>
        private GameObject CopyTree(GameObject src)
        {
            var go = new GameObject(src.name, src.transform is RectTransform) { activeFlag = src.activeFlag, tag = src.tag };
            map[src] = go;
            foreach (var c in src.components)
            {
                var copy = c is Transform ? go.transform : (Component)New(c.GetType());
                if (!(c is Transform))
                {
                    copy.go = go;
                    go.components.Add(copy);
                }
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (var child in src.transform.children) CopyTree(child.go).transform.Attach(go.transform);
            return go;
        }

        private void CopyFields(object src, object dst)
        {
            foreach (var f in Reflect.SerializedFields(src.GetType(), false)) f.SetValue(dst, Copy(f.GetValue(src)));
            if (src is UnityEventBase e) ((UnityEventBase)dst).persistentCalls = e.persistentCalls.Select(Rebind).ToList();
        }

        private object Copy(object v)
        {
            if (v is null || v is string || v is Enum || v.GetType().IsPrimitive) return v;
            if (v is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            var t = v.GetType();
            if (t.IsValueType && t.Assembly == Reflect.Core) return v;
            if (map.TryGetValue(v, out var done)) return done;
            if (v is Array a)
            {
                var array = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = array;
                for (int i = 0; i < a.Length; i++) array.SetValue(Copy(a.GetValue(i)), i);
                return array;
            }
            var copy = New(t);
            // The map keeps shared references and cycles among plain serializable objects in the
            // copy; Unity serializes such objects by value unless the field has
            // [SerializeReference], so after Instantiate in Unity, one plain object shared by two
            // fields becomes two separate objects.
            if (!t.IsValueType) map[v] = copy;
            if (v is IList list)
            {
                foreach (var item in list) ((IList)copy).Add(Copy(item));
            }
            else if (v is IDictionary dictionary)
            {
                foreach (DictionaryEntry entry in dictionary) ((IDictionary)copy)[Copy(entry.Key)] = Copy(entry.Value);
            }
            else
            {
                CopyFields(v, copy);
            }
            return copy;
        }

        /// <summary>A listener on an object of the copied tree is bound to that object's copy.</summary>
        private Delegate Rebind(Delegate d) => Delegate.Combine(d.GetInvocationList()
            .Select(x => x.Target is Object o && map.TryGetValue(o, out var copy) ? Delegate.CreateDelegate(x.GetType(), copy, x.Method) : x)
            .ToArray());
    }
}
