/*
 * Fills one friend row. SetFriendInfoData stores the FriendData, writes name, level and
 * last-online text, then rebuilds the hero small card and the army doll with its star and class
 * icons. The battle variant hides the online-time text first and otherwise does the same. A long
 * press shows the hero's big card on the current canvas, but only once data has been set.
 */
using System;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 需要是Button
/// </summary>
public class DiplomacyItem : MonoBehaviour
{
    private GameObject _parent;
    [Comment("好友名稱", CommentType.Info)]
    public Text Name;

    [Comment("好友等級", CommentType.Info)]
    public Text Lv;

    [Comment("最近上線時間", CommentType.Info)]
    public Text OnlineTime;

    [Comment("部隊名稱", CommentType.Info)]
    public Text ArmyName;

    [Comment("攻擊格數", CommentType.Info)]
    public Text Range;

    [Comment("部隊星等", CommentType.Info)]
    public Image UIArmyStar;

    [Comment("部隊職業", CommentType.Info)]
    public Image UIArmySep;

    [Comment("英雄小卡定位", CommentType.Info)]
    public GameObject CardPosition;

    [Comment("部隊小卡定位", CommentType.Info)]
    public GameObject ArmyPosition;

    private FriendData _friendData;

    [Comment("friend icon", CommentType.Info)]
    public Image friendIcon;

    public void SetFriendInfoData(FriendData db, GameObject parent)
    {
        _friendData = db;
        _parent = parent;
        Name.text = _friendData.Name;
        Lv.text = Common.Settings.PBSettingsV3.String[1106].Msg.ExCombineString(_friendData.Level);
        OnlineTime.text = _friendData.LastOnlineMsg;

        SetHero();
        SetArmy();
    }

    public void SetFriendInfoDataInBattle(FriendData db, GameObject parent)
    {
        OnlineTime.gameObject.SetActive(false);
        SetFriendInfoData(db, parent);
    }

    #region 取得英雄資訊初始化小卡

    private void SetHero()
    {
        // The old card is cleared first, so reusing the row for another friend does not stack
        // cards.
        CardPosition.ExRemoveAllChildren();
        _friendData.Player.AddSmallCardObj(CardPosition);
    }

    private void SetArmy()
    {
        ArmyPosition.ExRemoveAllChildren();
        _friendData.Army.AddDollObj(ArmyPosition);
        // Both icons are picked from the army's own Star and Sep values.
        MainControl.Instance.SourceManager.StarIconSetting.Set(UIArmyStar, _friendData.Army.Star,false);
        MainControl.Instance.SourceManager.SepIconSetting.Set(UIArmySep, _friendData.Army.Sep,false);
    }
    #endregion

    public void OnClick()
    {
    }

    public void OnLongPress()
    {
        // Until SetFriendInfoData runs, the field is null and a long press is ignored.
        if (_friendData == null) return;

        _friendData.Player.AddBigCardObj(MainControl.NowCanvas);
    }
}
