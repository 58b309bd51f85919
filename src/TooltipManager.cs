/*
 * Shows one shared tooltip panel for a TooltipTarget and hides it again. Showing and CurrentTarget
 * record which target owns the visible panel. Show converts the screen point to a world point for
 * camera-space canvases and places the panel there. If the panel would pass the canvas's top-right
 * corner, Show flips it left or down.
 */
using System;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class TooltipManager : MonoBehaviour
{

    public static TooltipManager Instance;

	[SerializeField] private RectTransform TooltipRect;
	[SerializeField] private TranslateTextmeshPro text;
    [SerializeField] private Canvas canvas;
    [SerializeField] private CanvasScaler canvasScaler;

    /// <summary>
    /// While an instance is registered, a second enabled instance is not registered, so the static
    /// calls keep using the first.
    /// </summary>
    private void OnEnable() { if (Instance == null) { Instance = this; } }
	private void OnDisable()
	{
		if (Instance == this) {
			if (Showing && TooltipRect != null && TooltipRect.gameObject.activeSelf) TooltipRect.gameObject.SetActive(false);
			Showing = false;
			CurrentTarget = null;
			Instance = null;
		}
	}

    public static bool Showing { get; private set; } = false;

    TooltipTarget CurrentTarget;

    public static void Show(Vector2 pos, TooltipTarget target) => Instance._Show(pos, target);

	private void _Show(Vector2 pos, TooltipTarget target) {
        // Sanity checks for essential components
        if (TooltipRect == null || text == null || canvas == null) {
            Debug.LogError("TooltipManager: UI elements (TooltipRect, text, or canvas) are not assigned in the Inspector. Cannot show tooltip.");
            Showing = false; // Ensure flag is reset
            CurrentTarget = null;
            return;
        }

        // Showing a new target first hides the old one, so only one target owns the panel at a
        // time.
        if (Showing && (CurrentTarget != target))
            _Hide(CurrentTarget);

        Vector3 wpos = pos;

		if (canvas.renderMode == RenderMode.ScreenSpaceCamera) {    // Overlay cannot be reliably converted to world space
            Ray ray = canvas.worldCamera.ScreenPointToRay(pos);
            float rayAlignment = Vector3.Dot(canvas.worldCamera.transform.forward, ray.direction);

            // ScreenPointToRay starts the ray at the near clip plane, so the depth to the canvas
            // plane is planeDistance minus near. Dividing that depth by the cosine between forward
            // and the ray gives the length along the ray. For example, distance 100, near 0.3 and
            // alignment 0.9 give about 110.8.
            wpos = ray.GetPoint((canvas.planeDistance - canvas.worldCamera.nearClipPlane) / rayAlignment);
		}

        CurrentTarget = target;
		TooltipRect.position = wpos;
        string key = target.TranslationKey;
		text.setText(key);

        // If the panel's far corner would pass the canvas's maximum corner, the panel is moved
        // left by its width or down by its height so it opens on the other side of the pointer.
        Vector2 maxpoint = ((canvas.transform as RectTransform).GetWorldRect().max);
		Vector2 currentwpos = wpos._xy() + TooltipRect.GetWorldRect().size;
        if (currentwpos.x > maxpoint.x) wpos -= Vector3.right * TooltipRect.GetWorldRect().width;
        if (currentwpos.y > maxpoint.y) wpos -= Vector3.up * TooltipRect.GetWorldRect().height;

        TooltipRect.position = wpos;
        TooltipRect.gameObject.SetActive(true);
        Showing = true;
    }

    public static void Hide() => Instance._Hide(Instance.CurrentTarget);
    public static void Hide(TooltipTarget target) => Instance._Hide(target);

    private void _Hide(TooltipTarget target) {
        // A hide for a target that does not own the panel is ignored, so a late exit from one
        // target cannot close another target's tooltip.
        if (CurrentTarget == null || CurrentTarget != target) {
            if (CurrentTarget == null && Showing) Showing = false;
            return;
        }

        if (TooltipRect != null) {
            try {
                if (TooltipRect.gameObject != null) {
                    TooltipRect.gameObject.SetActive(false);
                } else {
                    Debug.LogError("TooltipManager: TooltipRect is not null, but TooltipRect.gameObject is null. Cannot hide tooltip UI element.");
                }
            } catch (Exception ex) {
                Debug.LogError($"TooltipManager: Exception caught while trying to set TooltipRect.gameObject.SetActive(false). Type: {ex.GetType().FullName}, Message: {ex.Message}\nStackTrace: {ex.StackTrace}");
            }
        } else {
            Debug.LogError("TooltipManager: TooltipRect is null when trying to hide tooltip UI element.");
        }

        Showing = false;
        CurrentTarget = null;

    }

}
