/*
 * Moves a UI element by the pointer's delta on every drag event, so the element follows the
 * pointer.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[AddComponentMenu("卡坦/互動類/Draggable(可拖曳)", 10)]
[RequireComponent(typeof(RectTransform))]
public class Draggable : MonoBehaviour, IDragHandler {
    private RectTransform _transform;

    private void Start() {
        _transform = GetComponent<RectTransform>();
    }

    public void OnDrag(PointerEventData eventData) {
        _transform.position += new Vector3(eventData.delta.x, eventData.delta.y);
    }
}
