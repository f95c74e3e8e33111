/*
 * Shows the reward for a ladder chosen through two tab rows. The tier tab gives the tens digit,
 * the area tab gives the units digit, and NowLadder joins them as tier*10+area. init reads the
 * user's ladder from the shared CrossController data, splits its first two digits, and turns on
 * the matching tier tab. SwitchPage then shows as many area tabs as that tier has, marks the
 * user's own tabs, and turns one area on. SwitchArea sets the area and calls updaateRewards to
 * redraw the hero card, the next-score text and the optional package rewards.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Common.Data;
using Common.Players;
using Common.Resource;
using Common.Settings;
using Engine.Utility;
using HeavyDutyInspector;
using Json = System.Collections.Generic.Dictionary<string, object>;
using JsonArray = System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>>;
using Engine.Net;
using Common.UI;
using Cyrevio.UI;
using Assets.Common.Scripts.Datas.UIData;

/// <summary>
/// 戰神賽雙敗獎勵UI
/// </summary>
public class CrossRewardsUI : MonoBehaviour
{
    [Comment("英雄獎勵圖片", CommentType.Info)]
    public RawImage RewardImg;

    [Comment("英雄獎勵小卡", CommentType.Info)]
    public GameObject RewardHeroObj;

    [Comment("階級對象", CommentType.Info)]
    public Text LadderName;

    [Comment("獎勵名稱", CommentType.Info)]
    public Text RewardName;

    [Comment("分階TAB", CommentType.Info)]
    public TabButton[] TabButtons;

    [Comment("分區Tabp", CommentType.Info)]
    public TabButton[] TabAreaButtons;

    [Comment("升階獎勵物件", CommentType.Info)]
    public GameObject LadderRewardObj;

    [Comment("升階獎勵位置", CommentType.Info)]
    public GameObject LadderRewardPos;

    private bool _firstIn;
    private int _ladderId;
    private int _areaId;
    private JsonArray _rewardsList;
    private int _ladder;
    
    public static GameObject addObject(GameObject parent)
    {
        var prefab = Resources.Load("Cross/Prefab/CrossRewardsUI", typeof(GameObject)) as GameObject;
        var obj = parent.ExAddChild(prefab);
        obj.transform.GetComponent<CrossRewardsUI>().init();
        return obj;
    }

    private void init()
    {
        // Without a connection every field keeps its default (0, false), so tab handlers that run
        // later would index with -1.
        if (!NetManager.IsConnectToServer())
        {
            return;
        }
        _ladder = ThisUIData.UserInfo.Ladder;
        _firstIn = true;
        // For example, ladder 23 gives _ladderId 2 and _areaId 3. A one-digit ladder makes
        // Substring(1,1) throw.
        _ladderId = int.Parse(_ladder.ToString().Substring(0, 1));
        _areaId = int.Parse(_ladder.ToString().Substring(1, 1));
        // The tier tabs are cleared silently, and only the user's tab is then set through IsOn.
        TabButtons.ForEach(x => {x.IsOnWithoutDispatchEvent = false;});
        // Tabs are zero-based while tier digits start at 1, hence the -1.
        TabButtons[_ladderId - 1].IsOn = true;
    }

    public void updaateRewards()
    {
        // FindNextLadder returns -1 at the top ladder, which selects the fixed message 28.
        // Otherwise message 21 is combined with this ladder's NextScore.
        var nextLadder = PBSettingsV3.Cross.FindNextLadder(NowLadder);
        if (nextLadder == -1)
        {
            LadderName.text = PBSettingsV3.Cross.String[28].Msg;
        }
        else
        {
            LadderName.text = PBSettingsV3.Cross.String[21].Msg.ExCombineString(PBSettingsV3.Cross[NowLadder].NextScore);
        }

        // The previous small card is removed first so that switching tabs does not stack cards in
        // the container.
        RewardHeroObj.ExRemoveAllChildren();
        var rewardId = PBSettingsV3.Cross[NowLadder].MainReward;
        var player = new PlayerBase(rewardId);
        player.AddSmallCardObj(RewardHeroObj);
        RewardName.text = player.Name;
        player.AddCardImage(PlayerImageSize.Big, RewardImg);

        // A Reward of 0 means no package, and the whole package panel is hidden.
        if (PBSettingsV3.Cross[NowLadder].Reward != 0)
        {
            LadderRewardObj.SetActive(true);
            LadderRewardPos.ExRemoveAllChildren();
            PBResource.GetListRewardFromPackage(PBSettingsV3.Cross[NowLadder].Reward)
                .ForEach(x => { x.AddIconObj(LadderRewardPos); });
        }
        else
        {
            LadderRewardObj.SetActive(false);
        }
    }

    public void OnClose()
    {
        DestroyObject(gameObject);
    }

    public void SwitchPage(TabButton btn)
    {
        // The tab number comes from the GameObject name, so "Button3" gives 3. Any other name
        // makes int.Parse throw.
        var strTmp = btn.name.Replace("Button", string.Empty);
        _ladderId = int.Parse(strTmp);

        TabAreaButtons.ForEach( x => {x.gameObject.SetActive(false);});

        var count = PBSettingsV3.Cross.LadderLen(_ladderId);
        // Only the first LadderLen(tier) area tabs are shown. A count larger than TabAreaButtons
        // throws.
        for (var i = 0; i < count; i++)
        {
            TabAreaButtons[i].gameObject.SetActive(true);
        }

        TabAreaButtons.ForEach(x => {x.IsOnWithoutDispatchEvent = false;});

        // This is the tens digit of the user's own ladder. It decides whether the area icon is
        // marked.
        var nowLadderTen = int.Parse(ThisUIData.UserInfo.Ladder.ToString().Substring(0, 1));

        if (_ladderId == nowLadderTen)
        {
            UpdateTabIcon(true);
        }
        else
        {
            UpdateTabIcon(false);
        }

        // _firstIn is set only by init. The first page switch lands on the user's area, and later
        // switches always start at area 1.
        if (_firstIn)
        {
            _firstIn = false;
            TabAreaButtons[_areaId - 1].IsOn = true;
        }
        else
        {
            TabAreaButtons[0].IsOn = true;
        }
    }

    public void SwitchArea(TabButton btn)
    {
        var strTmp = btn.name.Replace("Button", string.Empty);
        _areaId = int.Parse(strTmp);
        updaateRewards();
    }

    private void UpdateTabIcon(bool sameArea)
    {
        var uiData = ThisUIData.UserInfo;
        var nLadder = uiData.Ladder;
        // Ladder 23 gives tens 2 and ones 3, the same digits init extracts for two-digit ladders.
        var nTmpTen = Convert.ToInt16(nLadder.ToString())/10;
        var nTmpOne = Convert.ToInt16(nLadder.ToString())%10;


        // All icons in both tab states are cleared before only the user's own tabs are re-marked.
        TabButtons.ForEach(c =>
        {
            c.transform.FindChild("normal/icon").gameObject.SetActive(false);
        });

        TabAreaButtons.ForEach(c =>
        {
            c.transform.FindChild("normal/icon").gameObject.SetActive(false);
        });

        TabButtons.ForEach(c =>
        {
            c.transform.FindChild("checked/icon").gameObject.SetActive(false);
        });

        TabAreaButtons.ForEach(c =>
        {
            c.transform.FindChild("checked/icon").gameObject.SetActive(false);
        });

        TabButtons[nTmpTen - 1].transform.FindChild("checked/icon").gameObject.SetActive(true);
        TabButtons[nTmpTen - 1].transform.FindChild("normal/icon").gameObject.SetActive(true);

        // Area digits repeat across tiers, so the user's area is marked only while their own tier
        // is shown.
        if (sameArea)
        {
            TabAreaButtons[nTmpOne - 1].transform.FindChild("checked/icon").gameObject.SetActive(true);
            TabAreaButtons[nTmpOne - 1].transform.FindChild("normal/icon").gameObject.SetActive(true);
        }
    }

    private int NowLadder
    {
        // With tier 2 and area 3 this gives 23. The result matches ladder keys only while the area
        // stays below 10.
        get { return _ladderId*10 + _areaId; }
    }


    private CrossUIData ThisUIData
    {
        get { return CrossController.ThisUIData; }
    }
}
