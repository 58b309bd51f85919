// Stand-in for the Unity engine: not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum Space { World, Self }

    /// <summary>Position, rotation and scale relative to the parent; the hierarchy of GameObjects.</summary>
    public class Transform : Component, IEnumerable
    {
        internal Vector3 lp;
        internal Quaternion lr = Quaternion.identity;
        internal Vector3 ls = Vector3.one;
        [NonSerialized] internal Transform parentRef;
        [NonSerialized] internal List<Transform> children = new List<Transform>();

        internal Transform() { }

        public Transform parent => parentRef;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => parentRef is null ? lp : parentRef.TransformPoint(lp);
            set => lp = parentRef is null ? value : parentRef.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentRef is null ? lr : parentRef.rotation * lr;
            set => lr = parentRef is null ? value : Quaternion.Inverse(parentRef.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parentRef is null ? ls : Vector3.Scale(parentRef.lossyScale, ls);
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value, Vector3.up); }

        public Matrix4x4 localToWorldMatrix =>
            parentRef is null ? Matrix4x4.TRS(lp, lr, ls) : parentRef.localToWorldMatrix * Matrix4x4.TRS(lp, lr, ls);

        public Vector3 TransformPoint(Vector3 point)
        {
            var p = lp + lr * Vector3.Scale(ls, point);
            return parentRef is null ? p : parentRef.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            var p = Quaternion.Inverse(lr) * ((parentRef is null ? point : parentRef.InverseTransformPoint(point)) - lp);
            return Divide(p, ls);
        }

        public void SetLocalPositionAndRotation(Vector3 localPosition, Quaternion localRotation)
        {
            lp = localPosition;
            lr = localRotation;
        }

        /// <summary>Moves along the object's own axes.</summary>
        public void Translate(Vector3 translation) => position += rotation * translation;

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) => Turn(Quaternion.Euler(eulers), relativeTo);

        public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle));

        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self) => Turn(Quaternion.AngleAxis(angle, axis), relativeTo);

        private void Turn(Quaternion q, Space relativeTo)
        {
            if (relativeTo == Space.Self) lr = lr * q;
            else rotation = q * rotation;
        }

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            if (ReferenceEquals(parent, parentRef)) return;
            bool wasActive = go.activeInHierarchy;
            Vector3 p = position, s = lossyScale;
            Quaternion r = rotation;
            Attach(parent);
            if (worldPositionStays)
            {
                position = p;
                rotation = r;
                ls = parent is null ? s : Divide(s, parent.lossyScale);
            }
            EngineLoop.ActivationChanged(go, wasActive);
        }

        public int GetSiblingIndex() => parentRef is null
            ? Array.IndexOf(go.scene.GetRootGameObjects(), go)
            : parentRef.children.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            // Root objects keep their order here, whereas Unity's SetSiblingIndex also reorders
            // the root objects of a scene.
            if (parentRef is null) return;
            parentRef.children.Remove(this);
            parentRef.children.Insert(Math.Max(0, Math.Min(index, parentRef.children.Count)), this);
        }

        /// <summary>Finds a child by name, or a descendant by a "a/b" path.</summary>
        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.go.name == part);
                if (t is null) return null;
            }
            return t;
        }

        /// <summary>Moves under the parent (last child) without any messages; children take the parent's scene.</summary>
        internal void Attach(Transform parent)
        {
            parentRef?.children.Remove(this);
            parentRef = parent;
            if (parent is null)
            {
                EngineLoop.objects.Remove(go);
                EngineLoop.objects.Add(go);
                return;
            }
            parent.children.Add(this);
            SetScene(go, parent.go.sceneData);
        }

        internal static void SetScene(GameObject g, SceneData scene)
        {
            g.sceneData = scene;
            foreach (var child in g.transform.children) SetScene(child.go, scene);
        }

        internal void ReplaceWithRect()
        {
            var rect = new RectTransform { go = go, lp = lp, lr = lr, ls = ls, parentRef = parentRef };
            rect.children.AddRange(children);
            foreach (var child in children) child.parentRef = rect;
            if (parentRef is not null) parentRef.children[parentRef.children.IndexOf(this)] = rect;
            go.components[0] = rect;
            go.transform = rect;
            destroyed = true;
        }

        internal static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);
    }

    /// <summary>A UI Transform: a rectangle of sizeDelta around the pivot.</summary>
    public sealed class RectTransform : Transform
    {
        internal RectTransform() { }

        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// No anchors are modelled, so the rectangle's size is just sizeDelta; in Unity that holds
        /// only when anchorMin equals anchorMax, as it does by default.
        /// </summary>
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
    }
}
