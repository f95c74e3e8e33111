/*
 * Builds the cross ranking screen under a parent and hides another object until the player goes
 * back. Tab buttons call SwitchPage, which clears the content area and then fills it. The tab
 * named 3 shows the reward list for the chosen reward type. Every other tab turns its number into
 * a ranking update type and draws that ranking, fetching it from the server first when the shared
 * UI data asks for a refresh. The reward type is held in a field that the drop-down panel changes
 * through a callback, and the label text follows it.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Common.Scripts.Datas.UIData;
using Cyrevio.Common.Settings;
using Cyrevio.UI;
using Common.Data;
using Common.Settings;
using Engine;
using Engine.Net;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

public class CrossRankUI : MonoBehaviour
{
    [Comment("功能Tab", CommentType.Info)]
    public TabButton[] TabButtons;

    [Comment("內容容器", CommentType.Info)]
    public GameObject ContentPos;

    [Comment("獎勵專用標題", CommentType.Info)]
    public GameObject RewardsTitle;

    [Comment("獎勵狀態文字", CommentType.Info)]
    public Text TypeText;

    [Comment("獎勵下拉選單", CommentType.Info)]
    public CrossRewardTypeDownPanel DownPanel;

    private GameObject _parent;
    private GameObject _hideObj;

    private CrossRankRewardType _rewardType;

    /// <summary>
    /// Loads the prefab, adds it under parent and runs init, so the screen must be created through
    /// this method rather than by placing the component by hand.
    /// </summary>
    public static GameObject addObject(GameObject parent, GameObject hideObj)
    {
        GameObject prefab = Resources.Load("Cross/Prefab/CrossRankUI", typeof(GameObject)) as GameObject;
        var obj = parent.ExAddChild(prefab);
        obj.transform.GetComponent<CrossRankUI>().init(parent, hideObj);

        return obj;
    }

    private void init(GameObject parent, GameObject hideObj)
    {
        // Without a server connection init returns before hiding anything or choosing a tab, so
        // the fields stay unset.
        if (!NetManager.IsConnectToServer())
        {
            return;
        }
        _rewardType = CrossRankRewardType.TOTAL;

        _hideObj = hideObj;
        _parent = parent;

        _hideObj.SetActive(false);

        UITitle.CreateTitle(this.gameObject, PBSettingsV3.Cross.String[20].Msg, OnReturn);

        updateRewardBtn();

        // All tabs are cleared without dispatching events, and then the first tab is set through
        // IsOn, the setter that is not the no-dispatch one. This is what selects the opening page.
        TabButtons.ForEach(x => x.IsOnWithoutDispatchEvent = false);
        TabButtons[0].IsOn = true;
    }

    /// <summary>
    /// Each read builds a new delegate that shows the hidden object again and destroys this screen.
    /// It is handed to the title as its back action.
    /// </summary>
    public System.Action OnReturn { get { return () =>
            {
                _hideObj.SetActive(true);
                Destroy(this.gameObject);
            }; 
    } }

    void OnDisable()
    {
        this.StopCoroutinesBy(true);
    }

    public void SwitchPage(TabButton btn)
    {
        ContentPos.ExRemoveAllChildren();

        // The tab number comes from the button's object name with Button removed. For example,
        // Button1 gives 1, which becomes the update type with value 1. A name that is not a number
        // after the removal makes Convert.ToInt16 throw.
        var BtnName = btn.name.Replace("Button", string.Empty);
        bool ShowRewardTitle = false;

        if (BtnName != "3")
        {
            int btnIndex = System.Convert.ToInt16(BtnName);
            udpateRankUI((CrossRankUpdateType)btnIndex);
        }
        else
        {
            CrossRankRewardsUI.addObject(ContentPos, _rewardType);
            updateRewardBtn();
            ShowRewardTitle = true;
        }

        RewardsTitle.SetActive(ShowRewardTitle);
    }

    private void udpateRankUI(CrossRankUpdateType type)
    {
        // The shared UI data decides whether this ranking type needs a refresh. If it does, the
        // server request runs first and drawing waits until it completes.
        if (ThisUIData.RankTypeUpdate(type))
        {
            CoroutineV2.Single(requestRankInfo(type)).Start(this);
        }
        else
        {
            updateRankUI(type);
        }
    }

    IEnumerator requestRankInfo(CrossRankUpdateType type)
    {
        yield return CrossController.GetCrossRankListsInfo(type);
        updateRankUI(type);
    }

    private void updateRankUI(CrossRankUpdateType type)
    {
        CrossTotalRankUI.addObject(ContentPos, type);
    }

    public void OnClickSelectRewardType()
    {
        DownPanel.OpenUI(_rewardType, OnClickSwitchReward);
    }

    private void OnClickSwitchReward(CrossRankRewardType type)
    {
        // The old reward list is removed before the new type's list is added, so only one list is
        // shown.
        ContentPos.ExRemoveAllChildren();

        _rewardType = type;
        updateRewardBtn();

        CrossRankRewardsUI.addObject(ContentPos, _rewardType);
    }

    private void updateRewardBtn()
    {
        // The label's string index is the reward-type base plus the enum value, so the reward
        // types must keep the same order as their strings. For example, a type with value 2 reads
        // the string two places after RankRewardWeekWinHead.
        int index = (int)CrossStringIndex.RankRewardWeekWinHead + (int)_rewardType;

        TypeText.text = PBSettingsV3.Cross.String[index].Msg;
    }

    CrossUIData ThisUIData
    {
        get
        {
            return PBDatas.UIDatas.UI(SID.CrossController) as CrossUIData;
        }
    }
}
