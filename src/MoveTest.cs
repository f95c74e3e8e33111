/*
 * A Unity component that logs pointer enter, exit, down and up events and 2D trigger enter, exit
 * and stay events. While it is dragged, it moves its object to follow the pointer. The pointer and
 * drag callbacks come from Unity's EventSystem, so they fire only when the scene has an
 * EventSystem and a raycaster that can hit this object.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class MoveTest : MonoBehaviour ,IDragHandler, IPointerDownHandler,IPointerUpHandler,IPointerEnterHandler,IPointerExitHandler
{
    #region IDragHandler implementation

    public void OnPointerEnter(PointerEventData eventData)
    {
        DebugEx.Log("OnPointerEnter");
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        DebugEx.Log("OnPointerExit");
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        DebugEx.Log("OnPointerDown");
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        DebugEx.Log("OnPointerUp");
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector3 worldPos = new Vector3();
        // The position is read from Input.mousePosition, not from eventData.position.
        Vector3 mousePosition = Input.mousePosition;
        // ScreenToWorldPoint needs a depth, so the object's own depth from the camera is used
        // to keep it at its current distance.
        mousePosition.z = Camera.main.WorldToScreenPoint(transform.position).z;
        worldPos = Camera.main.ScreenToWorldPoint(mousePosition);
        // The object is moved to the pointer itself, so it jumps there instead of keeping the
        // offset from where it was grabbed.
        transform.position = worldPos;
    }
    #endregion

    /// <summary>
    /// Unity sends these 2D trigger messages only when a collider involved is marked as a trigger
    /// and a Rigidbody2D takes part in the contact.
    /// </summary>
    public void OnTriggerEnter2D(Collider2D collider)
    {
        DebugEx.LogError("OnTriggerEnter");
    }
    public void OnTriggerExit2D(Collider2D collider)
    {
        DebugEx.LogError("OnTriggerExit");
    }
    public void OnTriggerStay2D(Collider2D collider)
    {
        DebugEx.LogError("OnTriggerStay");
    }
}
