/*
 * One slot of the defense lineup. It shows either a hero doll or a stat card, along with a
 * selection frame. Pressing starts a Timer that polls every 0.1s: if the pointer stays down and
 * the mouse does not move for 0.5s, it opens the big card and flags a long press, which suppresses
 * the following click. Drags and 2D trigger contacts are reported to TeamDefense through
 * SendMessageUpwards. TeamDefense answers a drag start by handing back the item this slot moves.
 */
using System.Collections;
using Common.Audio;
using static Common.Data.PBDatas;
using Common.Players;
using Common.Settings;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.EventSystems;

//守城團中的購城團員
public class TeamDefenseHeroObj : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
    /// <summary>
    /// Created the first time details or capability are requested, then reused.
    /// </summary>
    TeamDefenseHeroInfo DefanseHeroInfo;
    [Comment("防禦資訊 容器", CommentType.Info)]
    public GameObject DefanseHeroInfoContainer;
    [Comment("選取框", CommentType.Info)]
    public GameObject SelectObj;
    [Comment("英雄位置", CommentType.Info)]
    public GameObject Position;
    [Comment("英雄地板 屬性圖", CommentType.Info)]
    public Sprite[] FloorBgs;
    [Comment("英雄地板 屬性圖", CommentType.Info)]
    public UnityEngine.UI.Image Floor;
    public PlayerDB _player;
    /// <summary>
    /// The slot index assigned by SetHero, sent with click events and drag messages.
    /// </summary>
    public int _id { get; private set; }
    float _timerCount;
    /// <summary>
    /// Timer counts 0.1s ticks against this threshold, so five ticks reach it.
    /// </summary>
    float _longPressTime = 0.5f;
    /// <summary>
    /// True from press until release or until a long press fires. It stops a second press from
    /// starting another Timer.
    /// </summary>
    bool _isTriggerPointerDown = false;
    /// <summary>
    /// Reset on each new press. OnPointerClick checks it so a long press does not also count as a
    /// click.
    /// </summary>
    bool _isTriggerLongPress = false;
    bool _isDrag;
    GameObject _dragItem;

    Vector3 mousePositionStart;

    bool _dragable;

    /// <summary>
    /// The mode this slot shows. SetHero resets it to HERO, and empty slots keep HERO. TeamDefense
    /// passes it upward on a drop.
    /// </summary>
    public TeamDefense.TeamDefenseShowPanel IsShowInfo { get; private set; }
    public void SetHero(PlayerDB player, int id)
    {
        IsShowInfo = TeamDefense.TeamDefenseShowPanel.HERO;
        _player = player;
        _id = id;
        // Removes the previous doll before placing the new one, so repeated calls never stack
        // dolls.
        Position.ExRemoveAllChildren();
        // An empty slot loses its doll, shows the empty doll holder and hides the info container.
        if (player == null)
        {
            Position.SetActive(true);
            DefanseHeroInfoContainer.SetActive(false);
            return;
        }
        //DollObj
        _player.AddDollObj(Position);
        Position.SetActive(true);
        SetFloorBgs(_player);
        DefanseHeroInfoContainer.SetActive(false);
    }
    public void SetDragable(bool dragable)
    {
        _dragable = dragable;
    }
    //設定防禦資訊
    public void ShowDefanseHeroInfo(ExtraAttributeStruct extraStruct)
    {
        // An empty slot returns before its mode changes.
        if (_player == null)
        {
            return;
        }
        IsShowInfo = TeamDefense.TeamDefenseShowPanel.DETAIL;
        SetDefanseInfo(extraStruct);
        DefanseHeroInfo.SetShowCapability(false);
    }

    //設定能力
    public void ShowDefanseCapabilityInfo(ExtraAttributeStruct extraStruct)
    {
        if (_player == null)
        {
            return;
        }
        IsShowInfo = TeamDefense.TeamDefenseShowPanel.CAPABILITY;
        SetDefanseInfo(extraStruct);
        DefanseHeroInfo.SetShowCapability(true);
    }

    void SetDefanseInfo(ExtraAttributeStruct extraStruct)
    {
        if (DefanseHeroInfo == null)
        {
            DefanseHeroInfoContainer.ExRemoveAllChildren();
            DefanseHeroInfo = TeamDefenseHeroInfo.addObject(DefanseHeroInfoContainer).GetComponent<TeamDefenseHeroInfo>();
        }
        DefanseHeroInfo.SetHero(extraStruct);
        // The doll is hidden while the card is shown. SetHero turns it back on.
        Position.SetActive(false);
        DefanseHeroInfoContainer.SetActive(true);
    }

    public void SetFloorBgs(PlayerDB player)
    {
        // Indexed by attribute value minus one, so an attribute with value 1 uses FloorBgs[0].
        // FloorBgs needs an entry for each attribute value.
        Floor.sprite = FloorBgs[(int)player.Attribute - 1];
    }

    public bool Select
    {
        set
        {
            if (value)
            {
                SelectObj.SetActive(true);
            }
            else
            {
                SelectObj.SetActive(false);
            }
        }
        get
        {
            // Selection state lives only in the frame object's activeSelf.
            return SelectObj.activeSelf;
        }
    }
    public void OnClick()
    {
        PBAudio.Play(AudioID.Click2);
        // Broadcasts the click through the player event, with this slot's id as the only argument.
        Common.Data.PBDatas.PlayerData.PlayerEvent.DispatchCallback(UpdatePlayerData.Event.UpdatePlayerDataType.CLICK_DEFENSE_HERO, new object[] { _id });
    }

    public void OnLongPress()
    {
        if (_player == null)
        {
            return;
        }
        PBAudio.Play(AudioID.Click2);
        _player.AddBigCardObj(MainControl.NowCanvas);
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        // After a long press fired, the matching click is ignored.
        if (!_isTriggerLongPress)
        {
            OnClick();
        }
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        if (!_isTriggerPointerDown)
        {
            _isTriggerPointerDown = true;
            _isTriggerLongPress = false;
            _timerCount = 0;
            // The start position is recorded so that any pointer movement cancels the long press.
            mousePositionStart = Input.mousePosition;
            CoroutineV2.StartCoroutine(Timer());
        }
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        // Releasing ends a pending long press and finishes a drag if one had started.
        _isTriggerPointerDown = false;
        if (_isDrag)
        {
            StopDrag();
        }
    }

    /// <summary>
    /// Trace: each 0.1s tick adds 1 to _timerCount, and once _timerCount × 0.1 reaches 0.5 the long
    /// press fires. Clearing the pointer flag then ends the loop. A release or any mouse movement
    /// ends the loop earlier with no long press.
    /// </summary>
    IEnumerator Timer()
    {
        while (_isTriggerPointerDown)
        {
            yield return new WaitForSeconds(0.1f);
            if (!_isTriggerPointerDown)
            {
                yield break;
            }

            if (mousePositionStart != Input.mousePosition)
            {
                yield break;
            }
            _timerCount++;
            if ((_timerCount * 0.1f) >= _longPressTime)
            {
                OnLongPress();
                _isTriggerPointerDown = false;
                _isTriggerLongPress = true;
            }
        }

    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!_dragable)
        {
            return;
        }

        // The first drag event starts the drag. SendMessageUpwards runs synchronously, so
        // TeamDefense has already set _dragItem before the position update below.
        if (!_isDrag)
        {
            StartDrag();
        }
        if (_dragItem != null)
        {
            Vector3 mousePosition = Input.mousePosition;
            // Converts the screen position with the main camera so the copy follows the pointer.
            Vector3 objPosition = Camera.main.ScreenToWorldPoint(mousePosition);
            _dragItem.transform.position = objPosition;
        }
    }

    public void SetDragItem(GameObject obj)
    {
        _dragItem = obj;
    }

    void StartDrag()
    {
        _isDrag = true;
        SendMessageUpwards("OnSendStartDragHeroMessage", this, SendMessageOptions.DontRequireReceiver);

    }
    void StopDrag()
    {
        _isDrag = false;
        // The reference is cleared before notifying, so nothing moves the copy after the drop.
        _dragItem = null;
        SendMessageUpwards("OnSendStopDragHeroMessage", this, SendMessageOptions.DontRequireReceiver);
    }
    public void OnTriggerEnter2D(Collider2D collider)
    {
        int id = collider.GetComponent<TeamDefenseHeroObj>()._id;

        // Reports this slot upward whenever a trigger touches it. TeamDefense then records it as
        // the hovered target, unless it is the dragged hero's own slot.
        SendMessageUpwards("OnDragHitHero", this, SendMessageOptions.DontRequireReceiver);
    }
    public void OnTriggerExit2D(Collider2D collider)
    {
        int id = collider.GetComponent<TeamDefenseHeroObj>()._id;
        SendMessageUpwards("OnDragExitHero", this, SendMessageOptions.DontRequireReceiver);
    }
}
