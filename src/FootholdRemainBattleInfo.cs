/*
 * Fills one sub-stage entry with a clear marker, a single reward icon, a background picked by
 * difficulty and a five-step remaining display driven by num. SetSubStateData first runs the base
 * overload with seq, subID, the callback and the activity type, then applies the clear flag,
 * reward, background and progress in that order.
 */
using System;
using Common.Resource;
using Common.Settings;
using Engine.Utility;
using UnityEngine;
using UnityEngine.UI;
using Settings = Common.Settings;

public class FootholdRemainBattleInfo : FootholdBattleInfoBase
{
    [HeavyDutyInspector.Comment("通關Clear", HeavyDutyInspector.CommentType.Info)]
    public GameObject ClearObj;
    [HeavyDutyInspector.Comment("獎勵容器", HeavyDutyInspector.CommentType.Info)]
    public GameObject RewardContainer;

    [HeavyDutyInspector.Comment("難度背景來源 (0普通,1困難,2究極)", HeavyDutyInspector.CommentType.Info)]
    public Sprite[] BgSource;
    [HeavyDutyInspector.Comment("難度背景 (0普通,1困難,2究極)", HeavyDutyInspector.CommentType.Info)]
    public Image UIBg;
    [HeavyDutyInspector.Comment("探索進度來源", HeavyDutyInspector.CommentType.Info)]
    public Sprite[] ProgressSource;
    [HeavyDutyInspector.Comment("探索進度 (5階)", HeavyDutyInspector.CommentType.Info)]
    public Image UIProgress;
    [HeavyDutyInspector.Comment("剩餘顯示元件", HeavyDutyInspector.CommentType.Info)]
    public GameObject RemainObj;
    [HeavyDutyInspector.Comment("剩餘顯示文字", HeavyDutyInspector.CommentType.Info)]
    public Text RemainTxt;
    [HeavyDutyInspector.Comment("遺跡探索度文字", HeavyDutyInspector.CommentType.Info)]
    public Text RemainPercentTxt;

    public void SetSubStateData(bool pass, int seq, int subID, int num, Json reward, Action<int> callBack, FhActiveBattleType activityType = FhActiveBattleType.Nil)
    {
        SetSubStateData(seq, subID, callBack, activityType);
        ClearObj.SetActive(pass);
        SetRewards(reward, num);
        SetBg(subID);
        SetProgress(num);
    }

    /// <summary>
    /// num is the remaining count out of 5; at 0 the progress image and the remaining text stay
    /// hidden.
    /// </summary>
    void SetProgress(int num)
    {
        UIProgress.gameObject.SetActive(false);
        RemainObj.SetActive(false);
        if (num != 0)
        {
            RemainTxt.text = Settings.PBSettingsV3.String[1600].Msg.ExCombineString(num, 5);
            RemainObj.SetActive(true);
            UIProgress.gameObject.SetActive(true);
            // The sprite index is num - 1, so num must run from 1 up to ProgressSource.Length.
            UIProgress.ExSetSprite(ProgressSource[num - 1]);
        }

        // The percentage grows by 20 per step: num 2 gives 60 and num 0 gives 100.
        RemainPercentTxt.text = Settings.PBSettingsV3.String[1687].Msg.ExCombineString((20 * (5 - num)).ToString());
    }

    void SetBg(int subID)
    {
        // Difficult is shifted down by one, so a value of 1 picks BgSource[0].
        var difficult = Settings.PBSettingsV3.FootholdBattle.ListSub[subID].Difficult - 1;
        UIBg.ExSetSprite(BgSource[difficult]);
    }

    void SetRewards(Json reward, int num)
    {
        RewardContainer.ExRemoveAllChildren();
        // Edits the Json passed in rather than a copy: it marks it as an array and sets element 2
        // to 1 before conversion.
        reward.IsArray = true;
        reward[2] = 1;
        IResourceItem item = PBResource.GetResoureItemFromServerPackage(reward);
        GameObject newCommonItemObj = ItemRemainGetContainer.addObject(RewardContainer, item, new object[] { false });
        // The reward is marked as obtained only when num is 0.
        bool flag = (num == 0 ?true:false);
        newCommonItemObj.GetComponent<ItemGetContainer>().SetGet(flag);
    }
}
