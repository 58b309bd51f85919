/*
 * Builds a ring of EventButtons from ButtonContent entries and lets the gamepad's left stick
 * select the button it points at. SetButtons replaces any previous set, wires each button's text,
 * click, hover and select callbacks, runs the layout calculation and selects the first
 * interactable button. RefreshButtons evaluates each interactable predicate again. Update turns
 * the stick direction, relative to the layout's center angle, into a child index through
 * RadialLayout.
 */
using System;

using System.Collections.Generic;

using System.Linq;

using TMPro;

using UnityEngine;

using UnityEngine.EventSystems;

using UnityEngine.InputSystem;

using UnityEngine.UI;



[RequireComponent(typeof(RadialLayout))]

public class RadialButtonGroup : MonoBehaviour

{

    [SerializeField] private EventButton buttonPrefab;

    (ButtonContent content, EventButton button)[] buttonInstances;

    public IReadOnlyList<(ButtonContent content, EventButton button)> EventButtons => buttonInstances;



    private RadialLayout cached_radialLayout;

    private RadialLayout RadialLayout => cached_radialLayout ??= GetComponent<RadialLayout>();



    void Update()

    {

        // Only gamepad input steers the selection.
        if (!GameplayInputHandler.LastInputWasGamepad) return;

        if (RadialLayout.LayoutChildCount == 0) return;



        Vector2 inputDir = Gamepad.current.leftStick.ReadValue();



        // A stick tilted less than 0.2 leaves the current selection alone.
        if (inputDir.magnitude < 0.2f) return;

        // SignedAngle grows counterclockwise, so negating it gives a clockwise angle from up; a
        // stick pushed right gives 90 before CenterAngle is subtracted.
        float angle = -Vector2.SignedAngle(Vector2.up, inputDir) - RadialLayout.CenterAngle;



        while (angle < 0) angle += 360;



        // By this point whole turns have been added to make the angle non-negative, and
        // AngleToIndex maps it to a child.
        int closestIndex = RadialLayout.AngleToIndex(angle, RadialLayout.LayoutChildCount);



        // A child without a Selectable, or one that is not interactable, is not selected, so the
        // previous selection stays.
        if (RadialLayout.LayoutChildren[closestIndex].gameObject.GetComponent<Selectable>()?.IsInteractable() ?? false)

        {

            EventSystem.current.SetSelectedGameObject(RadialLayout.LayoutChildren[closestIndex].gameObject);

        }

    }



    public void SetButtons(ButtonContent[] buttonContents)

    {

        if (buttonInstances != null)

        {

            foreach (var button in buttonInstances)

            {

                // Old buttons are deactivated, so the forced layout skips them, and destroyed
                // before new ones are built, so the group only ever holds the latest set.
                button.button.gameObject.SetActive(false);

                Destroy(button.button.gameObject);

            }

        }



        buttonInstances = new (ButtonContent content, EventButton button)[buttonContents.Length];



        for (int i = 0; i < buttonInstances.Length; i++)

        {

            ButtonContent content = buttonContents[i];

            // instance is a per-iteration copy, so the hover lambda refers to this button and not
            // to the shared loop counter i.
            var instance = buttonInstances[i] = (content, Instantiate(buttonPrefab, transform));

            buttonInstances[i].button.GetComponentInChildren<TMP_Text>().text = content.text;

            buttonInstances[i].button.OnClick += content.clickCallback;

            buttonInstances[i].button.OnHoverStarted += _ => EventSystem.current.SetSelectedGameObject(instance.button.gameObject);

            buttonInstances[i].button.OnSelect += content.selectedCallback;

            // The predicate is evaluated once here and again only in RefreshButtons. A default
            // ButtonContent has a null predicate, which throws here.
            buttonInstances[i].button.interactable = content.interactable();

        }



        // The layout calculation runs right after the new children are added and before a button
        // is selected.
        RadialLayout.CalculateLayoutInputHorizontal();



        // When no button is interactable, or the array is empty, the result is a default tuple
        // with a null button, so the selection is cleared.
        var selected = buttonInstances.FirstOrDefault(btn => btn.button?.interactable ?? false);



        EventSystem.current.SetSelectedGameObject(selected.button?.gameObject);

    }



    public void RefreshButtons()

    {

        // Before the first SetButtons there is nothing to refresh.
        if (EventButtons is null) return;



        foreach (var (content, button) in EventButtons)

        {

            button.interactable = content.interactable();

        }

    }



    public struct ButtonContent

    {

        public string text;

        public Sprite icon;

        public Action clickCallback;

        public Action selectedCallback;

        public Func<bool> interactable;



        public ButtonContent(string text = null, Sprite icon = null, Func<bool> interactable = null, Action clickCallback = null, Action selectedCallback = null)

        {

            this.text = text;

            this.icon = icon;

            // With no predicate given, the button is always interactable.
            this.interactable = interactable ?? (() => true);

            this.clickCallback = clickCallback;

            this.selectedCallback = selectedCallback;

        }

    }

}
