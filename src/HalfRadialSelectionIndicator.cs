/*
 * Turns a selection marker over a half ring of equal slots. ItemCount sizes the marker's arms and
 * fills to one slot, and Selected rotates the whole marker to that slot's center or hides it when
 * the value is out of range.
 */
using UnityEngine;
using UnityEngine.UI;

public class HalfRadialSelectionIndicator : MonoBehaviour {
    [SerializeField]
    private Transform left;
    [SerializeField]
    private Transform right;
    [SerializeField]
    private Image fillLeft;
    [SerializeField]
    private Image fillRight;

    int m_Selected;
	public int Selected {
        get => m_Selected;
        set {
            // Out-of-range values such as -1 hide the marker and keep the previous selection.
            bool hidden = value < 0 || value >= ItemCount;
            gameObject.SetActive(!hidden);
			if(hidden)
                return;

            m_Selected = value;

            // With 3 items, slot 0 gives 60 degrees, slot 1 gives 0 and slot 2 gives -60, so slot
            // 0 is leftmost.
            float degrees = -90f + 180f / ItemCount * (ItemCount - m_Selected - 0.5f);
            transform.localRotation = Quaternion.Euler(0, 0, degrees);
        }
    }

    int m_ItemCount;
	public int ItemCount {
        get => m_ItemCount;
        set {
            m_ItemCount = value;

            var rotation = 90f / m_ItemCount;
            left.localRotation = Quaternion.Euler(0, 0, -rotation);
            right.localRotation = Quaternion.Euler(0, 0, rotation);
            fillLeft.fillAmount = fillRight.fillAmount = rotation / 180f;
        }
    }
}
