// Stand-in for the Unity engine: not the engine.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public interface ILayoutElement
    {
        float minWidth { get; }
        float preferredWidth { get; }
        float flexibleWidth { get; }
        float minHeight { get; }
        float preferredHeight { get; }
        float flexibleHeight { get; }
        int layoutPriority { get; }
        void CalculateLayoutInputHorizontal();
        void CalculateLayoutInputVertical();
    }

    public interface ILayoutController
    {
        void SetLayoutHorizontal();
        void SetLayoutVertical();
    }

    public interface ILayoutGroup : ILayoutController { }

    public interface ILayoutIgnorer
    {
        bool ignoreLayout { get; }
    }

    /// <summary>
    /// Base of layout groups. <see cref="CalculateLayoutInputHorizontal"/> collects the active child
    /// rects that no ILayoutIgnorer excludes; subclasses place them.
    /// </summary>
    public abstract class LayoutGroup : UIBehaviour, ILayoutElement, ILayoutGroup
    {
        private readonly List<RectTransform> m_RectChildren = new List<RectTransform>();

        protected List<RectTransform> rectChildren => m_RectChildren;

        public RectTransform rectTransform => transform as RectTransform;

        /// <summary>
        /// Fixed values here, unlike Unity, whose LayoutGroup reports the totals that its
        /// subclasses compute for each axis.
        /// </summary>
        public virtual float minWidth => 0f;
        public virtual float preferredWidth => 0f;
        public virtual float flexibleWidth => -1f;
        public virtual float minHeight => 0f;
        public virtual float preferredHeight => 0f;
        public virtual float flexibleHeight => -1f;
        public virtual int layoutPriority => 0;

        public virtual void CalculateLayoutInputHorizontal()
        {
            m_RectChildren.Clear();
            for (int i = 0; i < transform.childCount; i++)
            {
                if (!(transform.GetChild(i) is RectTransform child) || !child.gameObject.activeInHierarchy)
                    continue;
                var ignorers = child.GetComponents<ILayoutIgnorer>();
                bool ignored = ignorers.Length > 0;
                foreach (var ignorer in ignorers)
                    ignored &= ignorer.ignoreLayout;
                if (!ignored)
                    m_RectChildren.Add(child);
            }
        }

        public abstract void CalculateLayoutInputVertical();
        public abstract void SetLayoutHorizontal();
        public abstract void SetLayoutVertical();
    }

    /// <summary>Runs the layout pass on a subtree at once, as the canvas update would.</summary>
    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            Calculate(layoutRoot, e => e.CalculateLayoutInputHorizontal());
            Control(layoutRoot, c => c.SetLayoutHorizontal());
            Calculate(layoutRoot, e => e.CalculateLayoutInputVertical());
            Control(layoutRoot, c => c.SetLayoutVertical());
        }

        private static bool Enabled(Component c) => !(c is Behaviour b) || b.isActiveAndEnabled;

        /// <summary>Bottom up: children first, so a group reads its children's new sizes.</summary>
        private static void Calculate(Transform rect, System.Action<ILayoutElement> action)
        {
            if (rect == null || !rect.gameObject.activeInHierarchy)
                return;
            var elements = new List<ILayoutElement>();
            bool isGroup = false;
            foreach (var c in rect.GetComponents<Component>())
            {
                if (c is ILayoutElement element && Enabled(c))
                    elements.Add(element);
                isGroup |= c is ILayoutGroup;
            }
            if (elements.Count == 0 && !isGroup)
                return;
            for (int i = 0; i < rect.childCount; i++)
                Calculate(rect.GetChild(i), action);
            elements.ForEach(action);
        }

        /// <summary>Top down through the controllers: each places children it has already sized.</summary>
        private static void Control(Transform rect, System.Action<ILayoutController> action)
        {
            if (rect == null || !rect.gameObject.activeInHierarchy)
                return;
            var controllers = new List<ILayoutController>();
            foreach (var c in rect.GetComponents<Component>())
                if (c is ILayoutController controller && Enabled(c))
                    controllers.Add(controller);
            if (controllers.Count == 0)
                return;
            // All controllers run in component order here; Unity runs self-controllers, such as
            // ContentSizeFitter, before the others on the same object.
            controllers.ForEach(action);
            for (int i = 0; i < rect.childCount; i++)
                Control(rect.GetChild(i), action);
        }
    }

    public class ScrollRect : UIBehaviour
    {
        private float m_Horizontal, m_Vertical;

        /// <summary>
        /// These only store the value here; Unity's ScrollRect derives them from the content's
        /// bounds and moves the content when they are set.
        /// </summary>
        public float horizontalNormalizedPosition { get => m_Horizontal; set => m_Horizontal = Mathf.Clamp01(value); }
        public float verticalNormalizedPosition { get => m_Vertical; set => m_Vertical = Mathf.Clamp01(value); }
    }

    public class CanvasScaler : UIBehaviour { }
}
