/*
 * Fills one friend row: name, level, points, last online time, hero card, army doll with star and
 * class icons, relationship label and an optional FB picture. SetFriendInfoData is the common
 * path, and the InBattle and InDiplomacy variants set a few fields first and then call it.
 * Clicking the hero card plays a sound, destroys the parent picker if there is one and passes the
 * friend to the stored callback. A long press opens the big card outside the tutorial. PVP and
 * citadel entries hide their points, online time and relationship icon.
 */
using UnityEngine;
using System;
using Common.Settings;
using PBDatas = Common.Data.PBDatas;
using static Common.Data.PBDatas;
using Engine.Facebook;
using Assets.Common.Scripts.Datas.UIData;

public class BattleReadyFriendInfo : MonoBehaviour
{
    /// <summary>
    /// Width and height in pixels requested for the FB picture.
    /// </summary>
    private const int FBHeadSize = 128;
    private GameObject _parent;

    [HeavyDutyInspector.Comment("好友名稱", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.Text Name;

    [HeavyDutyInspector.Comment("好友等級", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.Text Lv;

    [HeavyDutyInspector.Comment("好友點數", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.Text Point;

    [HeavyDutyInspector.Comment("最近上線時間", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.Text OnlineTime;

    [HeavyDutyInspector.Comment("部隊名稱", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.Text ArmyName;


    [HeavyDutyInspector.Comment("攻擊格數", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.Text Range;

    [HeavyDutyInspector.Comment("FB好友頭像", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.RawImage UIFBHead;

    [HeavyDutyInspector.Comment("部隊星等", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.Image UIArmyStar;

    [HeavyDutyInspector.Comment("部隊職業", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.Image UIArmySep;

    [HeavyDutyInspector.Comment("英雄小卡定位", HeavyDutyInspector.CommentType.Info)]
    public GameObject CardPosition;

    [HeavyDutyInspector.Comment("部隊小卡定位", HeavyDutyInspector.CommentType.Info)]
    public GameObject ArmyPosition;

    [HeavyDutyInspector.Comment("天梯ICON", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.Image CrossIcon;

    [HeavyDutyInspector.Comment("天梯資訊名稱", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.Text CrossName;

    [HeavyDutyInspector.Comment("拼圖完成度", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.Text PuzzleComplete;

    private FriendData _friendData;
    private Action<FriendData> _callBack;

    [HeavyDutyInspector.Comment("friend icon", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.Image friendIcon;

    /// <summary>
    /// Cached, so a reused row refreshes the existing card instead of creating a new card object.
    /// </summary>
    PlayerSmallCardV2 _card;
    public void SetFriendInfoData(FriendData db, Action<FriendData> callback, GameObject parent)
    {
        _callBack = callback;
        _friendData = db;
        _parent = parent;
        Name.text = _friendData.Name;
        Lv.text = PBSettingsV3.String[1106].Msg.ExCombineString(_friendData.Level);
        if (Point)
        {
            // Zero or negative points show a plain "0" instead of the formatted text. For example,
            // -5 shows "0".
            Point.text = (_friendData.Point <= 0)? "0": PBSettingsV3.String[1105].Msg.ExCombineString(_friendData.Point);
        }

        bool isPvPnCitadel = IsPVPnCitadel(db);
        // For PVP and citadel entries, the points text set above is blanked. Point is optional
        // here, but OnlineTime is not.
        if (isPvPnCitadel && Point)
        {
            Point.text = string.Empty;
        }
        OnlineTime.text = (true == isPvPnCitadel) ? string.Empty : _friendData.LastOnlineMsg;

        // Each setup call reads _friendData, so it must be assigned above first.
        SetHero();
        SetArmy();
        SetFriendshipType();
        SetFBHead();
    }

    private bool IsPVPnCitadel(FriendData db)
    {
        if (db.Friendship == FriendshipType.PVP || db.Friendship == FriendshipType.CITADEL)
        {
            return true;
        }
        return false;
    }

    public void SetFriendInfoDataInBattle(FriendData db, GameObject parent)
    {
        // In battle, Point and OnlineTime are required, the points are hidden and no callback is
        // kept, so a click does nothing.
        Point.gameObject.SetActive(false);
        OnlineTime.gameObject.SetActive(true);
        SetFriendInfoData(db, null, parent);
    }

    public void SetFriendInfoDataInDiplomacy(FriendData db, Action<FriendData> callback = null)
    {
        _callBack = callback;
        // For example, a PuzzleComplete of 75 shows "75%". db.CrossLevel must be a valid index
        // into PBSettingsV3.Cross.
        PuzzleComplete.text = db.PuzzleComplete.ToString() + "%";
        CrossName.text = PBSettingsV3.Cross[db.CrossLevel].LadderName + PBSettingsV3.Cross[db.CrossLevel].AreaName;
        // With a null parent, a click runs the callback without destroying any picker.
        SetFriendInfoData(db, callback, null);
    }

    private void SetHero()
    {
        // The first call creates the card under CardPosition. Later calls on a reused row only
        // refresh it.
        if (_card == null)
        {
            _card = _friendData.Player.AddSmallCardObj(CardPosition).GetComponent<PlayerSmallCardV2>();
        }
        // 性能問題，換圖而已
        else
        {
            _card.GetComponentInChildren<PlayerSmallCardV2>().ResetUI(_friendData.Player);
        }

        // The handlers are reset on every call, and OnClick and OnLongPress read _friendData when
        // they run, so they act on this row's current friend.
        _card.GetComponent<PlayerSmallCardV2>().ResetClickEvent(OnClick);
        _card.GetComponent<PlayerSmallCardV2>().ResetLongPressDownEvent(OnLongPress);
    }

    private void SetArmy()
    {
        // Unlike the hero card, the army doll is rebuilt every time, after ArmyPosition is
        // cleared.
        ArmyPosition.ExRemoveAllChildren();
        _friendData.Army.AddDollObj(ArmyPosition);

        MainControl.Instance.SourceManager.StarIconSetting.Set(UIArmyStar, _friendData.Army.Star, false);
        MainControl.Instance.SourceManager.SepIconSetting.Set(UIArmySep, _friendData.Army.Sep, false);
    }

    private void SetFriendshipType()
    {
        bool isPvPnCitadel = IsPVPnCitadel(_friendData);
        friendIcon.gameObject.SetActive(!isPvPnCitadel);
        // The icon sprite is set even when the icon is hidden.
        MainControl.Instance.SourceManager.FriendshipIconSetting.Set(friendIcon, _friendData.Friendship, false);

        // ArmyName is optional. Without it, only the icon is updated.
        if (ArmyName == null)
        {
            return;
        }

        switch (_friendData.Friendship)
        {
            case FriendshipType.FRIEND:
                ArmyName.text = PBSettingsV3.String[1711].Msg;
                break;
            case FriendshipType.FOLLOW:
                ArmyName.text = PBSettingsV3.String[1712].Msg;
                break;
            case FriendshipType.PVP:
                ArmyName.text = PBSettingsV3.String[1714].Msg;
                break;
            case FriendshipType.CITADEL:
                ArmyName.text = PBSettingsV3.String[1715].Msg;
                break;
            case FriendshipType.MYSELF:
                ArmyName.text = PBSettingsV3.String[1716].Msg;
                break;
            case FriendshipType.UNREQUITED:
                ArmyName.text = PBSettingsV3.String[1717].Msg;
                break;
            // Any relationship not listed above gets string 1713.
            default:
                ArmyName.text = PBSettingsV3.String[1713].Msg;
                break;
        }
    }

    private void SetFBHead()
    {
        if (UIFBHead == null)
        {
            return;
        }
        DiplomacyUIData DiplomacyUIData = (DiplomacyUIData)PBDatas.UIDatas.UI(SID.DiplomacyController);
        string targetId = string.Empty;
        // A friend counts as a FB friend only when its Aid maps to a non-empty id in the diplomacy
        // data.
        if (DiplomacyUIData.FBFriend.AidMapToFBPerson.ContainsKey(_friendData.Aid) == true)
        {
            targetId = DiplomacyUIData.FBFriend.AidMapToFBPerson[_friendData.Aid];
        }

        // 判斷如果不是FB好友則不顯示頭像
        if (targetId == string.Empty)
        {
            UIFBHead.gameObject.SetActive(false);
        }
        else
        {
            UIFBHead.gameObject.SetActive(true);
            // The picture is requested as a square of FBHeadSize on both sides.
            FacebookManager.GetUserPicture(targetId, UIFBHead, FBHeadSize, FBHeadSize);
        }
    }

    public void OnClick()
    {
        if (_callBack == null)
        {
            return;
        }

        Common.Audio.PBAudio.Play(AudioID.Click2);
        // The parent picker is destroyed before the callback runs. Unity defers the destroy to the
        // end of the frame, so the callback still runs normally.
        if (_parent)
        {
            Destroy(_parent);
        }
        _callBack(_friendData);
    }

    public void OnLongPress()
    {
        if (_friendData == null)
        {
            return;
        }

        // 新手中無法長按大卡
        if (UserData.NeedTutorialStep)
        {
            return;
        }

        // The big card is added to the current canvas.
        _friendData.Player.AddBigCardObj(MainControl.NowCanvas);
    }

    public void ShowPuzzleTip()
    {
        // The tip is placed 280 units above the row's local position. For example, a row at y 100
        // shows it at y 380.
        Vector3 pos = transform.localPosition;
        pos.y += 280;
        TipManager.ShowTip(Tip.TipID.NormalTip, PBSettingsV3.String[2206].Msg, pos);
    }
}
