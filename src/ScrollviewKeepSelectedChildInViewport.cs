/*
 * Each frame, if the EventSystem's selected object sits below this object, nudges the parent
 * ScrollRect so that object's world rect moves back inside the viewport with a margin. Update
 * filters the selection, and MoveContentToKeepChildInViewport turns edge overshoot into normalized
 * scroll steps.
 */
using UnityEngine;

public class ScrollviewKeepSelectedChildInViewport : MonoBehaviour
{
	private UnityEngine.UI.ScrollRect cached_Scrollview;
	private UnityEngine.UI.ScrollRect Scrollview {
		get {
			return cached_Scrollview ?? (cached_Scrollview = GetComponentInParent<UnityEngine.UI.ScrollRect>());
		}
	}
	[SerializeField] private RectTransform viewportReference;
	[SerializeField] private RectTransform contentReference;
	private RectTransform Viewport {
		get {
			return viewportReference ?? (viewportReference = transform.parent as RectTransform);
		}
	}
	[SerializeField,] private float speed = 10;
	public void Update()
	{
		GameObject selected = UnityEngine.EventSystems.EventSystem.current?.currentSelectedGameObject;
		if(selected == null)
			return;
		if(!IsChildOfThis(selected.transform))
			return;
		OnSelectChild(selected);
	}
	/// <summary>
	/// Checks ancestors from the parent upward, so this object itself never counts but any deeper
	/// descendant does.
	/// </summary>
	private bool IsChildOfThis(Transform t)
	{
		while(t.parent != null)
		{
			if(t.parent == transform)
				return true;
			t = t.parent;
		}
		return false;
	}
	public void OnSelectChild(GameObject selected)
	{
		var rt = selected.transform as RectTransform;
		MoveContentToKeepChildInViewport(rt);
	}
	private void MoveContentToKeepChildInViewport(RectTransform child)
	{
		var childRect = child.GetWorldRect();
		var viewportRect = Viewport.GetWorldRect();
		const float margin = 15;
		// Sums a non-positive overshoot past the max edge and a non-negative one past the min
		// edge; e.g. viewport xMax 100, child xMax 110 gives min(0, 100-110-15) = -25.
		var offsetX = Mathf.Min(0, viewportRect.xMax - childRect.xMax - margin)
		            + Mathf.Max(0, viewportRect.xMin - childRect.xMin + margin);
		var offsetY = Mathf.Min(0, viewportRect.yMax - childRect.yMax - margin)
		            + Mathf.Max(0, viewportRect.yMin - childRect.yMin + margin);
		
		// Dividing by viewport size makes the world offset a normalized fraction; Min(1, ...) caps
		// each frame's share, easing the move over frames.
		Scrollview.horizontalNormalizedPosition -= offsetX * Mathf.Min(1, Time.deltaTime * speed) / viewportRect.width;
		Scrollview.verticalNormalizedPosition -= offsetY * Mathf.Min(1, Time.deltaTime * speed) / viewportRect.height;
	}
	
}
