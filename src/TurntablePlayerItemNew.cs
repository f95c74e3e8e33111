/*
 * Controls one official's slot on the office turntable. SetItem first clears the slot, then stores
 * the official, its index and the moves left, adds its doll in the wait pose and shows its stars.
 * Initial resets all of this and hides the focus and output texts, which SetFocus and FlyToIcon
 * show again later.
 */
using Common.Players;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 官廳轉盤上的一個內政官位置. Empty while player is null; a click asks the panel above to
/// preview this official's move (OnSendClickTurntablePlayerMessage).
/// </summary>
public class TurntablePlayerItemNew : MonoBehaviour
{
    [Comment("角色容器", CommentType.Info)]
    public GameObject Container;

    [Comment("選取框", CommentType.Info)]
    public GameObject _focusIcon;

    [Comment("選取加成文字", CommentType.Info)]
    public Text _focusTxt;

    [Comment("產出文字", CommentType.Info)]
    public Text _obtainTxt;

    [Comment("剩餘行動星數", CommentType.Info)]
    public OfficeStarSet StarSet;

    private PlayerDollContainer _doll;

    public PlayerDB player { get; private set; }

    /// <summary>
    /// 剩餘行動次數
    /// </summary>
    public int Move { get; private set; }

    public int Index { get; private set; }

    public string PID
    {
        // Gives an empty string, not null, when no official is set.
        get { return player != null ? player.PlayerId : string.Empty; }
    }

    public void SetItem(PlayerDB worker, int nMove, int nIndex)
    {
        Initial();
        player = worker;
        Index = nIndex;
        // _doll is kept so that SetPlayerEnable can switch its gray effect later.
        _doll = worker.AddDollObj(Container, UguiFxName.None, PlayerDollAction.Wait);
        SetLeftStar(nMove);
    }

    /// <summary>
    /// 清空位置
    /// </summary>
    public void Initial()
    {
        player = null;
        _doll = null;
        Move = 0;
        Container.ExRemoveAllChildren();
        SetFocus(false);
        // Resets the output text to "+0".
        SetObtanTxt(0);
        _obtainTxt.gameObject.SetActive(false);
    }

    public void Clear()
    {
        Initial();
    }

    public void SetLeftStar(int left)
    {
        Move = left;
        // Move is stored even with no official, but stars are drawn only when one is set.
        if (player != null)
        {
            StarSet.ShowStar(player.Star, left);
        }
    }

    public void PlayStarApear()
    {
        StarSet.PlayingAppear();
    }

    public void SetFocus(bool status)
    {
        _focusIcon.SetActive(status);
        _focusTxt.gameObject.SetActive(status);
        _obtainTxt.gameObject.SetActive(status);
    }

    /// <summary>
    /// Officials that can't be chosen are grayed.
    /// </summary>
    public void SetPlayerEnable(bool status)
    {
        if (_doll != null)
        {
            // Does nothing before SetItem or after Initial, because _doll is null then.
            _doll.SetFxName(status ? UguiFxName.None : UguiFxName.Gray);
        }
    }

    public void SetObtanTxt(int num)
    {
        _obtainTxt.text = "+" + num;
    }

    /// <summary>
    /// 產出飛向資源圖示
    /// </summary>
    public void FlyToIcon(OfficePointItemType type, int obtain)
    {
        SetObtanTxt(obtain);
        // Shows the output number without the focus frame, unlike SetFocus(true).
        _obtainTxt.gameObject.SetActive(true);
    }

    public void OnClick()
    {
        if (player == null)
        {
            return;
        }
        // Sent to this object and its ancestors with PID as the only element of an object[]; a
        // missing receiver is not an error.
        SendMessageUpwards("OnSendClickTurntablePlayerMessage", new object[] { PID }, SendMessageOptions.DontRequireReceiver);
    }
}
