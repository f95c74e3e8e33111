/*
 * Fills a two-sided stage card for one battle sub-stage. The base class sets the title, cost,
 * level lock and advised attributes, and this class then copies the title to the back face, shows
 * earned stars, the three star conditions and the rewards, and picks the visible face. Star data
 * is a Json list where a value of 1 means that star was earned.
 */
using HeavyDutyInspector;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FootholdBattleInfo : FootholdBattleInfoBase
{
    [Comment("背面關卡名稱", CommentType.Info)]
    public Text BackTitle;

    [Comment("星星全達成Clear", CommentType.Info)]
    public GameObject ClearObj;

    [Comment("星星顯示", CommentType.Info)]
    public GameObject[] StarsObj;

    [Comment("星星顯示背面", CommentType.Info)]
    public GameObject[] StarsBackObj;

    [Comment("獎勵容器", CommentType.Info)]
    public GameObject RewardContainer;

    [Comment("星星通關條件", CommentType.Info)]
    public Text[] conditionTxt;

    [Comment("正反面UI", CommentType.Info)]
    public GameObject[] ModeUI;

    public void SetSubStateData(bool pass, int seq, int subID, Json stars, bool mode, System.Action<int> callBack, FhActiveBattleType activityType = FhActiveBattleType.Nil)
    {
        // Must run first: it sets Title.text, which the next line copies to the back face.
        SetSubStateData(seq, subID, callBack, activityType);
        BackTitle.text = Title.text.ToString();
        ClearObj.SetActive(pass);
        SetStars(stars);
        SetCondition(subID);
        SetRewards(subID, stars);
        UpdateMode(mode);
    }

    public void UpdateMode(bool mode)
    {
        // Exactly one face shows: ModeUI[0] when mode is false, ModeUI[1] when true.
        ModeUI[0].SetActive(!mode);
        ModeUI[1].SetActive(mode);
    }

    private void SetRewards(int subID, Json stars)
    {
        RewardContainer.ExRemoveAllChildren();

        int rewardNums = Common.Settings.PBSettingsV3.FootholdBattle.ListSub[subID].RewardNums;
        for (int i = 0; i < rewardNums; i++)
        {
            IResourceItem item = Common.Settings.PBSettingsV3.FootholdBattle.ListSub[subID].GetReward(i);
            var containerObj = ItemGetContainer.addObject(RewardContainer, item);
            // Every reward gets the same flag, marked as obtained only when all stars are earned.
            containerObj.GetComponent<ItemGetContainer>().SetGet(Clear(stars));
        }
    }

    private void SetCondition(int subID)
    {
        // Assumes exactly three star conditions and at least three entries in conditionTxt.
        for (int i = 0; i < 3; i++)
        {
            int id = Common.Settings.PBSettingsV3.FootholdBattle.ListSub[subID].Star(i);
            conditionTxt[i].text = Common.Settings.PBSettingsV3.Star[id].Name;
        }
    }

    private void SetStars(Json stars)
    {
        for (int i = 0; i < stars.Count; i++)
        {
            if ((int)stars[i] == 1)
            {
                StarsObj[i].SetActive(true);
                StarsBackObj[i].SetActive(true);
            }
            else
            {
                StarsObj[i].SetActive(false);
                StarsBackObj[i].SetActive(false);
            }
        }
    }

    private bool Clear(Json stars)
    {
        int allPass = 0;
        foreach (KeyValuePair<string, Json> kvp in stars)
        {
            int id = (int)kvp.Value;
            if (id == 1)
            {
                allPass++;
            }
        }

        // Example: stars [1,1,0] counts 2, which is below 3, so the result is false; an empty list
        // gives 0 >= 0 and returns true.
        if (allPass >= stars.Count)
        {
            return true;
        }

        return false;
    }
}
