/*
 * Second version of the draw-card drag. A pointer world y strictly between -500 and -280 moves the
 * handle 100 units up and removes the panel's arrow. For example, -350 becomes -250. At or below
 * -500 the handle pins at -400 and reports completion. On release, completion plays the panel's
 * ending effect; otherwise the drag stops.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DrawCardDragV2 : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
    public DrawCardPanelV2 Panel;
    private int _lastAudioMath;
    #region 拖曳

    public void OnDrag(PointerEventData eventData)
    {
        UpdatePointer();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        
    }
    #endregion
    private bool UpdatePointer()
    {
        // In show-card mode this returns false, so a release only calls StopDrag.
        if (Panel.InShowCardMode)
        {
            return false;
        }
        Vector3 vec = Input.mousePosition;
        var objVec = Camera.main.ScreenToWorldPoint(vec);
        var resultVec = (int)(objVec.y % 2);
        objVec.x = 0;


        if (objVec.y < -280 && objVec.y > -500)
        {
            objVec.y = objVec.y + 100;
            transform.position = objVec;
            _lastAudioMath = resultVec;
            Panel.DeleteArrow();
            return false;

        }

        if (objVec.y <= -500)
        {
            objVec.y = -400;
            transform.position = objVec;
            _lastAudioMath = resultVec;
            Panel.DeleteArrow();
            return true;
        }

        // Above -280 the handle is not moved at all, unlike the first version, which snaps it
        // back.
        return false;
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        if (UpdatePointer() == false)
        {
            Panel.StopDrag();
        }
        else
        {
            StartCoroutine(Panel.PlayFirstEndingEffect());
        }
    }
}
