/*
 * Base stage card for a battle sub-stage, reading everything from the FootholdBattle sub-stage
 * settings row selected by subID. SetSubStateData stores the callback, position and activity type,
 * then fills the title, event button, cost icon, level lock, advised attributes and cost text. The
 * stored _subId is what the later properties and OnClickStage read, so SetSubStateData must be
 * called before them. A click reaches the callback with the card's position only when the level
 * limit is met and the cost can be paid.
 */
using static Common.Data.PBDatas;
using Common.Resource;
using Common.Settings.TablesV3;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

public class FootholdBattleInfoBase : MonoBehaviour
{
    [Comment("關卡名稱", CommentType.Info)]
    public Text Title;

    [Comment("消耗資源", CommentType.Info)]
    public RawImage CostImg;

    [Comment("消耗能量", CommentType.Info)]
    public Text CostTxt;

    [Comment("關卡梗按鈕", CommentType.Info)]
    public GameObject EventBtn;

    [Comment("敵方屬性", CommentType.Info)]
    public GameObject[] AdviseSet;

    [Comment("等級限制", CommentType.Info)]
    public GameObject LevelLockObj;

    [Comment("等級限制文字", CommentType.Info)]
    public Text LevelLockTxt;

    protected System.Action<int> _callBack;
    protected int _index;
    protected int _subId;
    protected FhActiveBattleType _activityType;

    public void SetSubStateData(int seq, int subID, System.Action<int> callBack, FhActiveBattleType type = FhActiveBattleType.Nil)
    {
        _callBack = callBack;
        _index = seq;
        _subId = subID;
        _activityType = type;

        bool eventBtnShow = Common.Settings.PBSettingsV3.FootholdBattle.ListSub[subID].Event != null;
        // The event button appears only when the row has Event data, which OpenEventUI then opens.
        EventBtn.SetActive(eventBtnShow);

        var name = Common.Settings.PBSettingsV3.FootholdBattle.ListSub[subID].Name;
        Title.text = Common.Settings.PBSettingsV3.String[1573].Msg.ExCombineString(_index, name);

        Common.Resource.PBResource.SetResourceImg(CostImg, Common.Settings.PBSettingsV3.FootholdBattle.ListSub[_subId].ResType, Common.Settings.PBSettingsV3.FootholdBattle.ListSub[_subId].SubResource);

        // Reset first so that a reused card which was locked before is unlocked again once the
        // limit is met.
        LevelLockObj.SetActive(false);
        if (LevelCheck)
        {
            LevelLockObj.SetActive(true);
            LevelLockTxt.text = Common.Settings.PBSettingsV3.String[16017].Msg.ExCombineString(LevelLimit);
        }

        SetAdviseAttribute();

        updateResText();
    }

    private void SetAdviseAttribute()
    {
        AdviseSet.ForEach(x => x.SetActive(false));
        Json attributes = Common.Settings.PBSettingsV3.FootholdBattle.ListSub[_subId].Advise;
        int attLength = attributes.Count;
        int att = 0;

        for (int i = 0; i < attLength; i++)
        {
            att = (int)attributes[i];
            // Attribute values are 1-based: a value of 1 lights AdviseSet[0], and 2 lights
            // AdviseSet[1].
            AdviseSet[att - 1].SetActive(true);
        }
    }

    private int LevelLimit
    {
        get
        {
            return Common.Settings.PBSettingsV3.FootholdBattle.ListSub[_subId].LevelLimit;
        }
    }
    public bool LevelCheck
    {
        get
        {
            // True means locked: a level 10 user facing a limit of 12 gets true.
            return Common.Data.PBDatas.UserData.Level < LevelLimit;
        }
    }

    public void updateResText()
    {
        string cost = Common.Settings.PBSettingsV3.String[1575].Msg.ExCombineString(CostFee);
        // Picks one of two string entries depending on whether the user can afford CostFee.
        int showMessage = !IsEnougeCost ? 1683 : 1682;
        string costTxtMsg = Common.Settings.PBSettingsV3.String[showMessage].Msg.ExCombineString(cost);
        CostTxt.text = costTxtMsg;
    }

    public void OpenEventUI()
    {
        JigsawEventPanel.addObject(Common.Settings.PBSettingsV3.FootholdBattle.ListSub[_subId].Name, Common.Settings.PBSettingsV3.FootholdBattle.ListSub[_subId].Event);
    }

    protected int CostFee
    {
        get
        {
            int num = Common.Settings.PBSettingsV3.FootholdBattle.ListSub[_subId].CostResource;

            if (_activityType == FhActiveBattleType.RESOURCE_HALF)
            {
                // Integer division rounds down, so a cost of 15 becomes 7 during a half-cost
                // activity.
                num /= 2;
            }

            return num;
        }
    }

    protected bool IsEnougeCost
    {
        // Compares the user's holding of the row's resource type and sub-resource against the fee,
        // which may be halved.
        get { return UserData.GetUserResourceNumByType(Common.Settings.PBSettingsV3.FootholdBattle.ListSub[_subId].ResType, Common.Settings.PBSettingsV3.FootholdBattle.ListSub[_subId].SubResource) >= CostFee; }
    }
    public void OnClickStage()
    {
        // Locked stages ignore clicks without any message.
        if (LevelCheck) return;

        if (!IsEnougeCost)
        {
            // Stamina has its own message; every other resource type uses the generic message for
            // that type and sub-resource.
            switch (Common.Settings.PBSettingsV3.FootholdBattle.ListSub[_subId].ResType)
            {
                case ResourceItemType.STAMINA:
                    CommonMessage.NotEnoughStamina();
                    break;

                default:
                    CommonMessage.NotEnoughByType(Common.Settings.PBSettingsV3.FootholdBattle.ListSub[_subId].ResType, Common.Settings.PBSettingsV3.FootholdBattle.ListSub[_subId].SubResource);
                    break;
            }
            return;
        }
        _callBack(_index);
    }
}
