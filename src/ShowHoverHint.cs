/*
 * Shows a translated hover hint that follows the mouse while it is over this rect. Each frame it
 * tests the mouse position. It creates the hint under the rect on entry, moves it while the mouse
 * stays inside, and destroys it when the mouse leaves.
 */
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class ShowHoverHint : MonoBehaviour {

    [SerializeField]
    private GameObject hoverHintPrefab;
    [SerializeField, TextArea(2, 3)]
    private string textToShow;

    GameObject hoverHint;
    private RectTransform _rectTransform;

    // Start is called before the first frame update
    void Start() {
        _rectTransform = GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update() {
        Vector3 mousePos = Input.mousePosition;
        if(RectTransformUtility.RectangleContainsScreenPoint(_rectTransform, mousePos)) {
            if(hoverHint == null) {
                hoverHint = Instantiate(hoverHintPrefab, mousePos, Quaternion.identity);
                // SetParent keeps the world position by default, so the hint stays at the mouse.
                hoverHint.transform.SetParent(_rectTransform);
                hoverHint.GetComponent<HoverHint>().init(Translation.Translate(textToShow));
            } else {
                hoverHint.transform.position = mousePos;
            }
        } else {
            if(hoverHint != null) {
                // Once destroyed, the hint compares equal to null, so the next entry creates a
                // fresh one.
                Destroy(hoverHint);
            }
        }
    }
}
