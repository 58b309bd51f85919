/*
 * Swaps two groups of objects while the pointer is over this element. Pointer entry shows the
 * _toShow objects and hides the _toHide ones, pointer exit does the reverse, and Start sets the
 * exit state.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HoverShowButtons : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {
    [SerializeField]
    private GameObject[] _toHide;
    [SerializeField]
    private GameObject[] _toShow;

    private float last;

    private void ChangeButtonVisibility(bool buttonsVisible) {
        for(int i = 0; i < _toShow.Length; i++) {
            _toShow[i].SetActive(buttonsVisible);
        }
        // Rebuilds this element's layout right after the shown group changes and before the hidden
        // group is toggled.
        LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
        for(int i = 0; i < _toHide.Length; i++) {
            _toHide[i].SetActive(!buttonsVisible);
        }
    }

    void Start() {
        ChangeButtonVisibility(false);
    }

    public void OnPointerEnter(PointerEventData eventData) {
        ChangeButtonVisibility(true);
    }

    public void OnPointerExit(PointerEventData eventData) {
        ChangeButtonVisibility(false);
    }
}
