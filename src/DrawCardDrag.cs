/*
 * Moves a draw-card handle vertically. Every drag event and the final release map the pointer's
 * world y to a handle position and pass it to the panel. A tick sound plays whenever the truncated
 * y mod 2 changes. Releasing anywhere except below the bottom limit tells the panel to stop
 * dragging.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DrawCardDrag : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
    public DrawCardPanel Panel;
    private int _lastAudioMath;
    #region 拖曳

    public void OnDrag(PointerEventData eventData)
    {
        UpdatePointer();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        DebugEx.Log("開始拖曳");
    }
    #endregion
    private bool UpdatePointer()
    {
        if(Panel.InShowCardMode)
        {
            return false;
        }
        Vector3 vec = Input.mousePosition;

        var objVec = Camera.main.ScreenToWorldPoint(vec);
        // C# remainder keeps the sign, so for negative y this is 0 or -1. For example, -101.5
        // gives -1 and -100.5 gives 0.
        var resultVec = (int)(objVec.y % 2);
        objVec.x = 0;
        if (objVec.y <= -50 && objVec.y >= -510)
        {
            // Inside the band the position is shifted by 516, so -510 to -50 maps to 6 to 466. For
            // example, -200 becomes 316.
            objVec.y = 516 + objVec.y;
            transform.position = objVec;
            Panel.UpdateVec(objVec.y);
            if (resultVec != _lastAudioMath)
            {
                Common.Audio.PBAudio.Play(AudioID.InCrease);
            }

            _lastAudioMath = resultVec;
            return false;
        }

        // Below -510 the handle pins at 6 and returns true, which makes OnPointerUp skip StopDrag.
        if (objVec.y < -510)
        {
            objVec.y = 6;
            transform.position = objVec;
            Panel.UpdateVec(objVec.y);
            if (resultVec != _lastAudioMath)
            {
                Common.Audio.PBAudio.Play(AudioID.InCrease);
            }

            _lastAudioMath = resultVec;
            return true;
        }

        // Above the band the handle snaps to 516 with no sound, and _lastAudioMath keeps its old
        // value.
        objVec.y = 516;
        transform.position = objVec;
        Panel.UpdateVec(objVec.y);
        return false;
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        if (UpdatePointer() == false)
        {
            Panel.StopDrag();
        }
    }
}
