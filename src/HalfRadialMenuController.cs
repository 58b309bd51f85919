/*
 * Drives a half-ring menu. SetItems builds one button per item with wrap-around left and right
 * navigation. Pointer movement maps the pointer's angle to a button index, and that button becomes
 * the selected UI object. Selecting a button turns the indicator and runs the item's select hook;
 * a click runs the highlighted item's handler when it is interactable. The raycast filter accepts
 * hits only on a ring band above the center.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HalfRadialMenuController : MonoBehaviour, IPointerMoveHandler, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler, ICanvasRaycastFilter {

    [SerializeField]
    private IconButton iconButtonTemplate;

    [SerializeField]
    private Transform buttonContainer;

    [SerializeField]
    private HalfRadialSelectionIndicator indicator;

    readonly List<IconButton> buttonInstances = new List<IconButton>();

    RectTransform cached_rectTransform;

    /// <summary>
    /// Index of the button under the pointer, or -1 when there is none. It is used to skip
    /// redundant reselection and to pick the item a click runs.
    /// </summary>
    private int highlight = -1;

    RectTransform RectTransform => cached_rectTransform ?? (cached_rectTransform = GetComponent<RectTransform>());

    public void Clear() {
        foreach(var button in buttonInstances)
            Destroy(button.gameObject);
        buttonInstances.Clear();
        highlight = -1;
    }
    private HalfRadialMenuItem[] items;
    public void SetItems(HalfRadialMenuItem[] items) {
        Clear();

        this.items = items;
        // An empty list returns before ItemCount is set, so the indicator never divides by a zero
        // count from here.
        if(items.Length == 0)
            return;

        indicator.ItemCount = items.Length;

        for(int i = 0; i < items.Length; i++) {
            // Copies the loop variable so each Selected closure keeps its own index. A C# for-loop
            // shares one variable, so without the copy every closure would see items.Length.
            int index = i;
            var entry = items[i];

            var instance = Instantiate(iconButtonTemplate, buttonContainer);
            buttonInstances.Add(instance);

            instance.Icon = entry.Icon;
            instance.Clicked += entry.OnClicked;
            instance.Selected += () => { indicator.Selected = index; };
            instance.Selected += () => { entry.OnSelected?.Invoke(); };
            instance.Deselected += () => { entry.OnDeselected?.Invoke(); };
            instance.Interactable = entry.Interactable;
        }

        for(int i = 0; i < items.Length; i++) {
            // Wraps around: with 3 items, button 0 navigates left to button 2, and button 2
            // navigates right to button 0.
            buttonInstances[i].NavigateLeft = buttonInstances[(i - 1 + items.Length) % items.Length];
            buttonInstances[i].NavigateRight = buttonInstances[(i + 1) % items.Length];
        }

        EventSystem.current.SetSelectedGameObject(buttonInstances[0].gameObject);
    }

    public void OnPointerMove(PointerEventData eventData) {
        UpdateHighlight(eventData);
    }

    public void OnPointerEnter(PointerEventData eventData) {
        UpdateHighlight(eventData);
    }

    public void OnPointerExit(PointerEventData eventData) {
        EventSystem.current.SetSelectedGameObject(null);
        highlight = -1;
        indicator.Selected = -1;
    }

    void UpdateHighlight(PointerEventData eventData) {
        RectTransformUtility.ScreenPointToLocalPointInRectangle(RectTransform, eventData.position, eventData.enterEventCamera, out var localPosition);

        // An angle of 0 (pointer to the right) gives 1 and an angle of π (to the left) gives 0, so
        // items run left to right. With 3 items, a point straight up gives (1 - 0.5) * 3 = 1.5,
        // floored to 1. A point on the right gives 3, which is clamped to 2.
        int index = Mathf.FloorToInt((1 - Mathf.Atan2(localPosition.y, localPosition.x) / Mathf.PI) * items.Length);
        index = Mathf.Clamp(index, 0, items.Length - 1);
        if(highlight == index)
            return;
        highlight = index;

        EventSystem.current.SetSelectedGameObject(buttonInstances[index].gameObject);
    }

    public void OnPointerClick(PointerEventData eventData) {
        if(highlight < 0 || highlight >= items.Length)
            return;
        if(items[highlight].Interactable)
            items[highlight].OnClicked?.Invoke();
    }

    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) {
        if(!RectTransformUtility.ScreenPointToLocalPointInRectangle(RectTransform, sp, eventCamera, out var localPosition))
            return false;
        float sqrMagnitude = localPosition.sqrMagnitude;
        // Accepts only points in the upper half of a ring whose radii are 240 and 350 local units,
        // the square roots of the two bounds.
        return sqrMagnitude >= 57600f && sqrMagnitude <= 122500f && localPosition.y >= 0;
    }
}
