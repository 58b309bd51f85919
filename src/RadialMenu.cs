/*
 * Draws a ring of segments through the UI/RadialMenu shader, places its active child icons evenly
 * around it and turns pointer or gamepad-stick direction into a highlighted segment index.
 * Assigning Contents replaces the icon children with copies of Template, runs a layout pass that
 * sets SegmentCount to the child count, and highlights entry 0. Pointer moves and the stick update
 * HighlightIndex and run the entry's highlight callback when it changes. A click or submit runs
 * the entry's click callback if it is interactable, and raycasts only hit the band tested by
 * IsOnOuterRing.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices.ComTypes;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.Pool;
using UnityEngine.UI;
using Event = UnityEngine.Event;

/// <summary>
/// Renders a radial menu ring into a rectangular area.
/// </summary>
[RequireComponent(typeof(CanvasRenderer))]
public class RadialMenu : Graphic, ILayoutElement, ILayoutGroup, ICanvasRaycastFilter, IPointerMoveHandler, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler, ISubmitHandler
{
    [Header("Colors")]
    [SerializeField]
    private Color _backgroundColor = new Color(0,0,0,0.8f);
    [SerializeField]
    private Color _shadowColor = new Color(0,0,0,1f);
    [SerializeField]
    private Color _accentColor = new Color(60f/255f, 111f/255f, 238f/255f);
    [SerializeField]
    private Color _hexColor = new Color(0.03595586f, 0.04659472f, 0.07547168f);

    [Header("Shape")]
    [SerializeField]
    private float _innerRadius = 0.475f;
    [SerializeField]
    private float _lineThickness = 0.0032f;
    /// <summary>
    /// Not serialized; SetLayoutHorizontal overwrites it with the child count, and Update,
    /// IsOnOuterRing and CalcHighlightIndex divide by it.
    /// </summary>
    private int _segmentCount = 7;
    /// <summary>
    /// -1 means no segment is highlighted.
    /// </summary>
    private int _highlightIndex = -1;

    [Header("Hexagon Pattern")]
    [SerializeField]
    private float _hexDensity = 30f;
    [SerializeField]
    private float _hexLineThickness = 0.25f;
    [SerializeField]
    private float _hexScrollSpeed = 155e-3f;
    /// <summary>
    /// Created on first use of materialForRendering and reused after that; every property setter
    /// writes into it.
    /// </summary>
    private Material material;

    private RadialMenuIconButton[] ContentInstances;

    [SerializeField]
    private RadialMenuIconButton Template;
    private Content[] m_Contents;

    public override Material materialForRendering {
        get {
            if (material == null) {
                return material = defaultMaterial;
            }
            return material;
        }
    }
    
    /// <summary>
    /// Builds a new material on every call, loaded with the current field values;
    /// materialForRendering keeps only the first one.
    /// </summary>
    public override Material defaultMaterial {
        get {
            var material = new Material(Shader.Find("UI/RadialMenu"));
            material.SetColor("_BackgroundColor", _backgroundColor);
            material.SetColor("_ShadowColor", _shadowColor);
            material.SetColor("_AccentColor", _accentColor);
            material.SetInteger("_SegmentCount", _segmentCount);
            material.SetFloat("_InnerRadius", _innerRadius);
            material.SetFloat("_LineThickness", _lineThickness);
            material.SetFloat("_HexDensity", _hexDensity);
            material.SetFloat("_HexLineThickness", _hexLineThickness);
            material.SetFloat("_HexScrollSpeed", _hexScrollSpeed);
            material.SetColor("_HexColor", _hexColor);
            return material;
        }
    }

    /// <summary>
    /// Each setter stores the value and pushes it to the material in one step, so field and
    /// material stay in step.
    /// </summary>
    public Color BackgroundColor
    {
        get => _backgroundColor;
        set => materialForRendering.SetColor("_BackgroundColor", _backgroundColor = value);
    }

    public Color ShadowColor
    {
        get => _shadowColor;
        set => materialForRendering.SetColor("_ShadowColor", _shadowColor = value);
    }

    public Color AccentColor
    {
        get => _accentColor;
        set => materialForRendering.SetColor("_AccentColor", _accentColor = value);
    }

    public Color HexColor
    {
        get => _hexColor;
        set => materialForRendering.SetColor("_HexColor", _hexColor = value);
    }

    public int SegmentCount
    {
        get => _segmentCount;
        set => materialForRendering.SetInteger("_SegmentCount", _segmentCount = value);
    }

    public int HighlightIndex
    {
        get => _highlightIndex;
        set => materialForRendering.SetInteger("_HighlightIndex", _highlightIndex = value);
    }

    public float InnerRadius
    {
        get => _innerRadius;
        set => materialForRendering.SetFloat("_InnerRadius", _innerRadius = value);
    }

    public float LineThickness
    {
        get => _lineThickness;
        set => materialForRendering.SetFloat("_LineThickness", _lineThickness = value);
    }

    public float HexDensity
    {    
        get => _hexDensity;
        set => materialForRendering.SetFloat("_HexDensity", _hexDensity = value);
    }

    public float HexLineThickness
    {
        get => _hexLineThickness;
        set => materialForRendering.SetFloat("_HexLineThickness", _hexLineThickness = value);
    }    
    
    public float HexScrollSpeed
    {
        get => _hexScrollSpeed;
        set => materialForRendering.SetFloat("_HexScrollSpeed", _hexScrollSpeed = value);
    }

    protected override void OnEnable() {
        base.OnEnable();
        EventSystem.current?.SetSelectedGameObject(gameObject);
        GlobalEvents.UIMenuOpened?.Invoke();
    }

    private void Update()
    {
        // Time is passed every frame, before any input checks.
        materialForRendering.SetFloat("_UnscaledTime", Time.unscaledTime);
        if (!GameplayInputHandler.LastInputWasGamepad) return;
        // Guards the division by SegmentCount below and the modulo in AngleToIndex.
        if(SegmentCount == 0) return;
        
        var value = Gamepad.current.leftStick.ReadValue();
        // Stick deflections under 0.2 leave the highlight unchanged.
        if (value.magnitude < .2f) return;
        // Clockwise angle from up, shifted by half a segment so each segment is centred on its
        // direction. With 4 segments, up gives 45 and index 0; right gives 90 + 45 = 135 and index
        // 1.
        var angle = -Vector2.SignedAngle(Vector2.up, value) + 180f/SegmentCount;
        while (angle < 0) angle += 360;
        var highlightIndex = AngleToIndex(angle, SegmentCount);
        // As with the pointer, a slot with no Contents entry is ignored, and the callback runs
        // only when the highlight changes.
        if (highlightIndex >= (Contents?.Length ?? 0) || highlightIndex == HighlightIndex) return;
        HighlightIndex = highlightIndex;
        Contents[highlightIndex].HighlightCallback?.Invoke();
    }

    /// <summary>
    /// Pushes inspector edits to the material; HighlightIndex is not among them.
    /// </summary>
    private void OnValidate()
    {
        materialForRendering.SetColor("_BackgroundColor", _backgroundColor);
        materialForRendering.SetColor("_ShadowColor", _shadowColor);
        materialForRendering.SetColor("_AccentColor", _accentColor);
        materialForRendering.SetInteger("_SegmentCount", _segmentCount);
        materialForRendering.SetFloat("_InnerRadius", _innerRadius);
        materialForRendering.SetFloat("_LineThickness", _lineThickness);
        materialForRendering.SetFloat("_HexDensity", _hexDensity);
        materialForRendering.SetFloat("_HexLineThickness", _hexLineThickness);
        materialForRendering.SetFloat("_HexScrollSpeed", _hexScrollSpeed);
        materialForRendering.SetColor("_HexColor", _hexColor);
    }

    /// <summary>
    /// p is the offset from the centre scaled by 2.828, so the rect's edge midpoints sit near 1.414
    /// and the accepted band runs from InnerRadius to 1. The radial distance m is blended with the
    /// projection of p onto a unit vector n, whose angle is snapped to one of SegmentCount steps.
    /// The weight is a = sqrt(min(1, 2 / SegmentCount)): two or fewer segments give a = 1, a plain
    /// circle, while 8 give a = 0.5.
    /// </summary>
    private bool IsOnOuterRing(Vector2 uv)
    {
        var p = (uv - new Vector2(.5f, .5f)) * 2.828f;
        var m = p.magnitude;
        uv -= new Vector2(.5f, .5f);
        var offset = 0.5f / SegmentCount + 0.25f;

        var angle = (Mathf.Floor(((Mathf.Atan2(uv.y, uv.x) / Mathf.PI + 1) / 2 + offset) * SegmentCount) / SegmentCount - offset) + 0.5f / SegmentCount;
        
        var n = new Vector2(-Mathf.Cos(angle  * Mathf.PI * 2), -Mathf.Sin(angle * Mathf.PI * 2));
        var a = Mathf.Pow(Mathf.Min(1f, 2f / SegmentCount), .5f);
        m = m * a + Vector2.Dot(p, n) * (1 - a);
        return m > InnerRadius && m <= 1f;
    }
    
    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, sp, eventCamera, out var localPoint)) return false;
        // Maps the rect to 0..1 with the local origin as its centre, so a point at the origin
        // becomes (0.5, 0.5).
        var uv = new Vector2(localPoint.x/rectTransform.rect.width + .5f, localPoint.y/rectTransform.rect.height + .5f);
        return IsOnOuterRing(uv);
    }

    public void OnPointerMove(PointerEventData eventData) => UpdateHighlight(eventData);
    public void OnPointerEnter(PointerEventData eventData) => UpdateHighlight(eventData);

    /// <summary>
    /// The highlight moves only when the pointer reaches a different segment that has a Contents
    /// entry; the entry's callback and the global hover event then fire once.
    /// </summary>
    private void UpdateHighlight(PointerEventData eventData)
    {
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            rectTransform,
            eventData.position,
            eventData.enterEventCamera,
            out var localPoint
        );
        var highlightIndex = CalcHighlightIndex(localPoint);
        if (highlightIndex >= Contents.Length) return;
        if (highlightIndex != HighlightIndex)
        {
            HighlightIndex = highlightIndex;
            Contents[highlightIndex].HighlightCallback?.Invoke();
            GlobalEvents.UIButtonHovered?.Invoke();
        }
    }

    private int CalcHighlightIndex(Vector2 localPoint)
    {
        // turns lies in (-0.5, 0.5], with x mirrored so angles run clockwise. With 4 children the
        // offset is 0.375: up gives 0.25 + 0.875, wrapped to 0.125, index 0; right gives 0.5 +
        // 0.875, wrapped to 0.375, index 1; left gives 0.875, index 3. This matches the order
        // SetLayoutHorizontal places children in.
        var turns = Mathf.Atan2(localPoint.y, -localPoint.x) / 2f / Mathf.PI;
        var offset = 0.5f / SegmentCount + 0.25f;
        // The offset uses SegmentCount but the multiplier uses LayoutChildCount; the two agree
        // once SetLayoutHorizontal has run.
        return Mathf.FloorToInt((turns + (offset + 0.5f)) % 1f * LayoutChildCount);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Clears the highlight without running any callback.
        HighlightIndex = -1;
    }

    /// <summary>
    /// Distance of the icons from the centre. For a square rect, diagonal / 2.828 is half the side,
    /// which is then scaled by (1 + InnerRadius) / 3. For a 400 square and 0.475, that is 200 *
    /// 1.475 / 3, about 98.3.
    /// </summary>
    public float Radius => rectTransform.rect.size.magnitude / 2.828f * (1 + InnerRadius)/3;
    public int LayoutChildCount => rectChildren.Count;
    public IReadOnlyList<RectTransform> LayoutChildren => rectChildren;

    [System.NonSerialized] private List<RectTransform> m_RectChildren = new List<RectTransform>();

    /// <summary>
    /// Assigning null only removes the old icons and leaves the layout, SegmentCount and highlight
    /// unchanged.
    /// </summary>
    public Content[] Contents
    {
        get => m_Contents;
        set
        {
            m_Contents = value;
            
            // Old icon instances are deactivated, so the layout skips them, and destroyed before
            // new ones are made, so repeated assignments never stack icons.
            for (int i = 0; i < ContentInstances?.Length; i++)
            {
                ContentInstances![i].gameObject.SetActive(false);
                Destroy(ContentInstances[i].gameObject);
            }
            ContentInstances = null;
            
            if (value == null) return;
            ContentInstances = new RadialMenuIconButton[value.Length];
            for (int i = 0; i < value.Length; i++)
            {
                ContentInstances[i] = InstantiateContent(value[i]);
            }

            SetLayoutHorizontal();

            if (Contents.Length != 0)
            {
                HighlightIndex = 0;
                Contents[0].HighlightCallback?.Invoke();
            }
        }
    }

    /// <summary>
    /// Each instance is a child of this menu, so the layout pass picks it up; non-interactable
    /// entries get the inactive tint.
    /// </summary>
    private RadialMenuIconButton InstantiateContent(Content content)
    {
        var instance = Instantiate(Template, transform);
        instance.Icon = content.Icon;
        instance.Tooltip = content.Tooltip;
        instance.Active = content.Interactable;
        return instance;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // With mouse input only the left button clicks; after gamepad input any button passes.
        if (!GameplayInputHandler.LastInputWasGamepad && eventData.button != PointerEventData.InputButton.Left)
            return;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            rectTransform,
            eventData.position,
            eventData.enterEventCamera,
            out var localPoint
        );
        // The index comes from the click position, not from the stored highlight.
        var index = CalcHighlightIndex(localPoint);
        ClickButton(index);
    }

    public void OnSubmit(BaseEventData eventData)
    {
        // Uses the current highlight; -1, meaning none, is rejected by ClickButton.
        ClickButton(HighlightIndex);
    }

    /// <summary>
    /// Runs the click callback and the global submit event only for an in-range, interactable
    /// entry.
    /// </summary>
    public void ClickButton(int index)
    {
        if (index < 0 || index >= Contents.Length) return;
        if (Contents[index].Interactable)
        {
            Contents[index].ClickCallback?.Invoke();
            GlobalEvents.UISubmit?.Invoke();
        }
    }

    /// <summary>
    /// One menu entry: HighlightCallback runs when its segment becomes highlighted, and
    /// ClickCallback runs on click or submit.
    /// </summary>
    public struct Content
    {
        public Sprite Icon;
        public string Tooltip;
        public System.Action HighlightCallback;
        public System.Action ClickCallback;
        public bool Interactable;
        
        
        public Content(Sprite icon, string tooltip = null, System.Action clickCallback = null, System.Action highlightCallback = null, bool interactable = true)
        {
            this.Icon = icon;
            this.Tooltip = tooltip;
            this.HighlightCallback = highlightCallback;
            this.ClickCallback = clickCallback;
            this.Interactable = interactable;
        }
    }

    #region LayoutGroup
    
    /// <summary>
    /// Every size and the priority are reported as zero.
    /// </summary>
    public float minWidth => 0;

    public float preferredWidth => 0;

    public float flexibleWidth => 0;

    public float minHeight => 0;

    public float preferredHeight => 0;

    public float flexibleHeight => 0;

    public int layoutPriority => 0;

    /// <summary>
    /// Both layout passes rebuild the same child list.
    /// </summary>
    public void CalculateLayoutInputVertical() => CalculateLayoutInputHorizontal();
    /// <summary>
    /// Collects active RectTransform children in order. A child is skipped only when every
    /// ILayoutIgnorer on it asks to ignore layout; a child with none always counts.
    /// </summary>
    public virtual void CalculateLayoutInputHorizontal()
    {
        m_RectChildren.Clear();
        // The list is pooled and released at the end.
        List<Component> list = CollectionPool<List<Component>, Component>.Get();
        for (int i = 0; i < rectTransform.childCount; i++)
        {
            if (rectTransform.GetChild(i) is not RectTransform child) continue;
            if (!child.gameObject.activeInHierarchy) continue;
            child.GetComponents(typeof(ILayoutIgnorer), list);
            if (list.Count == 0)
            {
                m_RectChildren.Add(child);
                continue;
            }

            for (int j = 0; j < list.Count; j++)
            {
                ILayoutIgnorer layoutIgnorer = (ILayoutIgnorer)list[j];
                if (!layoutIgnorer.ignoreLayout)
                {
                    m_RectChildren.Add(child);
                    break;
                }
            }
        }

        CollectionPool<List<Component>, Component>.Release(list);
    }

    public void SetLayoutHorizontal()
    {
        CalculateLayoutInputHorizontal();
        
        var children = rectChildren;
        for (var index = 0; index < children.Count; index++)
        {
            var child = children[index];
            // Children go clockwise from the top, since position is (sin, cos) of the angle: with
            // 4 children, index 0 is at the top, 1 right, 2 bottom and 3 left.
            var angle = AngleTowards(index, children.Count);
            var position = new Vector2(Mathf.Sin(angle * Mathf.PI / 180), Mathf.Cos(angle * Mathf.PI / 180));
            child.SetLocalPositionAndRotation(position * Radius, Quaternion.identity);
        }
        // Keeps the shader's segment count equal to the number of laid-out children.
        SegmentCount = LayoutChildCount;
    }

    public float AngleTowards(int index, int count)
    {
        // Count is clamped to 1 so an empty layout never divides by zero.
        var clampedCount = Mathf.Max(1, count);
        return (float)index / clampedCount * 360;
    }

    public int AngleToIndex(float angle, int count)
    {
        while (angle < 0) angle += 360;
        // The modulo wraps exactly 360 degrees back to index 0; count must be non-zero.
        return Mathf.FloorToInt(angle / 360 * count) % count;
    }

    public void SetLayoutVertical() => SetLayoutHorizontal();

    protected List<RectTransform> rectChildren => m_RectChildren;

    #endregion
}
