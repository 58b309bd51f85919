/*
 * Shows a tooltip after the pointer has rested on this UI element for one second of unscaled time,
 * and hides it on exit or disable. Enter starts the timer. Update calls TooltipManager.Show once
 * the delay has passed and no tooltip is showing. The pointer position only updates while no
 * tooltip is up.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

public class TooltipTarget : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerMoveHandler
{
	private const float hover_delay = 1f;

	private float hoverTimerStart;
	private Vector2 pointerPosition;

	[field: SerializeField, FormerlySerializedAs("translationKey"), TranslationKey] public string TranslationKey { get; set; }

    void Update() {
        if (hoverTimerStart > 0f
            && Time.unscaledTime > hoverTimerStart + hover_delay
            && !TooltipManager.Showing)
        {
            TooltipManager.Show(pointerPosition, this);
        }
    }
    public void OnPointerEnter(PointerEventData eventData) {
        hoverTimerStart = Time.unscaledTime;
        if (!TooltipManager.Showing)
        {
            pointerPosition = eventData.position;
        }
    }
    
    public void OnPointerExit(PointerEventData eventData) {
        if (Time.unscaledTime > hoverTimerStart + hover_delay && TooltipManager.Instance != null)
            TooltipManager.Hide(this);
		// -1 marks that no hover is in progress, which Update's positive check rejects.
		hoverTimerStart = -1f;
	}

    public void OnPointerMove(PointerEventData eventData) {
        if (!TooltipManager.Showing)
        {
            pointerPosition = eventData.position;
        }
    }
    private void OnDisable() {
        if (Time.unscaledTime > hoverTimerStart + hover_delay && TooltipManager.Instance != null)
            TooltipManager.Hide(this);

		hoverTimerStart = -1f;
	}
}
