/*
 * Shows alliance rankings with one tab per RankInType, each with its own cached list, own-alliance
 * entry, rank and refresh flag in AllianceConfig.ThisUIData.RankData. Switching a tab sets _type.
 * updateUI then either fetches from the server when that type's flag is set, or sizes the scroll
 * list and fills the own-alliance row when it is clear. The fetch clears the flag, refills the
 * cache and calls updateUI again, which then takes the display path.
 */
using Assets.Alliance.Scripts;
using Assets.Alliance.Scripts.Enums;
using Common.Settings;
using Cyrevio.UI;
using Engine.Net;
using HeavyDutyInspector;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AllianceRankInUI : MonoBehaviour {

    [Comment("選單物件", CommentType.Info)]
    public UnityEngine.UI.ScrollRectV2_Resource LayoutGroup;

    [Comment("切換類型", CommentType.Info)]
    public TabButton[] TabButtons;

    [Comment("自己聯盟的排名資訊", CommentType.Info)]
    public AllianceListRow SelfInfo;

    /// <summary>
    /// Every property below reads this, so it must be set before updateUI.
    /// </summary>
    private RankInType _type;

    static public GameObject addObject(GameObject parent)
    {
        GameObject asset = Resources.Load("Alliance/Prefab/AllianceRankInUI", typeof(GameObject)) as GameObject;
        if (asset == null) return null;

        //載入
        GameObject go = parent.ExAddChild(asset);
        go.transform.GetComponent<AllianceRankInUI>().init();
        return go;
    }

    private void init()
    {
        _type = RankInType.ABILITY;
        TabButtons.ForEach(x => { x.IsOnWithoutDispatchEvent = false; });
        // Tabs are indexed by enum value minus one. This tab alone is set through IsOn rather than
        // IsOnWithoutDispatchEvent, and init never calls updateUI itself.
        TabButtons[(int)_type - 1].IsOn = true;
    }

    public void SwitchType(TabButton btn)
    {
        // The type comes from the tab object's name: e.g. a tab named Button2 leaves 2, which is
        // parsed and cast; a name that leaves no integer makes int.Parse throw.
        string Mode = btn.name.Replace("Button", string.Empty);
        _type = (RankInType)int.Parse(Mode);
        updateUI();
    }

    private void updateUI()
    {
        // A set flag means this type's cache must be fetched; GetRankList clears it and calls back
        // here.
        if(UpdateFlag)
        {
            CoroutineV2.Single(GetRankList(_type)).Start(this);
        }
        else
        {
            //聯盟排名
            LayoutGroup.itemCount = DataLists.Count;
            SelfInfo.SetInfo(SelfData, GetUIType, SelfRank);
        }
    }

    void OnDisable()
    {
        // Stops this component's coroutines, so a pending rank request cannot update the UI after
        // disable.
        CoroutineV2.StopCoroutinesBy(this, true);
    }

    /// <summary>
    /// The rank shown is index plus one, e.g. index 0 is rank 1; with an empty cache the row is
    /// left unchanged.
    /// </summary>
    public void SetRewardBox(int index, GameObject go)
    {
        if (DataLists.Count > 0)
        {
            var info = DataLists[index];
            go.GetComponent<AllianceListRow>().SetInfo(info, GetUIType, index + 1);
        }
    }

    #region Vars


    /// <summary>
    /// ABILITY and any unknown type use the RANK row layout; POINT uses the POINT layout.
    /// </summary>
    private AllianceRowInfoUIType GetUIType
    {
        get
        {
            switch(_type)
            {
                case RankInType.ABILITY: return AllianceRowInfoUIType.RANK;
                case RankInType.POINT: return AllianceRowInfoUIType.POINT;
                default: return AllianceRowInfoUIType.RANK;
            }
        }
    }

    #region 排行榜資料

    /// <summary>
    /// 聯盟積分排名
    /// </summary>
    private int SelfRank
    {
        // These properties map ABILITY and POINT to their RankData fields; for any other type the
        // getters return 0, null or false and the setters do nothing.
        get
        {
            switch(_type)
            {
                case RankInType.ABILITY: return AllianceConfig.ThisUIData.RankData.AbilityRank;
                case RankInType.POINT: return AllianceConfig.ThisUIData.RankData.PointRank;
                default: return 0;
            }
        }
        set
        {
            switch (_type)
            {
                case RankInType.ABILITY: AllianceConfig.ThisUIData.RankData.AbilityRank = value; break;
                case RankInType.POINT: AllianceConfig.ThisUIData.RankData.PointRank = value; break;
            }
        }
    }

    /// <summary>
    /// 自己的資料
    /// </summary>
    private AllianceRowInfoData SelfData
    {
        get
        {
            switch (_type)
            {
                case RankInType.ABILITY: return AllianceConfig.ThisUIData.RankData.AbilitySelf;
                case RankInType.POINT: return AllianceConfig.ThisUIData.RankData.PointSelf;
                default: return null;
            }
        }
        set
        {
            switch (_type)
            {
                case RankInType.ABILITY: AllianceConfig.ThisUIData.RankData.AbilitySelf = value; break;
                case RankInType.POINT: AllianceConfig.ThisUIData.RankData.PointSelf = value; break;
            }
        }
    }

    private List<AllianceRowInfoData> DataLists
    {
        get
        {
            switch (_type)
            {
                case RankInType.ABILITY: return AllianceConfig.ThisUIData.RankData.AbilityLists;
                case RankInType.POINT: return AllianceConfig.ThisUIData.RankData.PointLists;
                default: return null;
            }
        }
        set
        {
            switch (_type)
            {
                case RankInType.ABILITY: AllianceConfig.ThisUIData.RankData.AbilityLists = value; break;
                case RankInType.POINT: AllianceConfig.ThisUIData.RankData.PointLists = value; break;
            }
        }
    }

    /// <summary>
    /// 是否需要更新
    /// </summary>
    private bool UpdateFlag
    {
        get
        {
            switch (_type)
            {
                case RankInType.ABILITY: return AllianceConfig.ThisUIData.RankData.AbilityFlag;
                case RankInType.POINT: return AllianceConfig.ThisUIData.RankData.PointFlag;
                default: return false;
            }
        }
        set
        {
            switch (_type)
            {
                case RankInType.ABILITY: AllianceConfig.ThisUIData.RankData.AbilityFlag = value; break;
                case RankInType.POINT: AllianceConfig.ThisUIData.RankData.PointFlag = value; break;
            }
        }
    }

    #endregion


    #endregion


    #region RID

    /// <summary>
    /// The argument only shapes the request; the reply is stored through the properties, which
    /// follow the current _type.
    /// </summary>
    private IEnumerator GetRankList(RankInType type)
    {
        DebugEx.Log("SendRID 456 : 排行榜");
        RID465Request req = new RID465Request(type);
        yield return NetManager.Send(req);
        // When IsResultCorrect is false nothing changes and the flag stays set.
        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                Json data = new Json();
                data.IsArray = true;
                data = req.Result;

                // Cleared before updateUI so the call below takes the display branch instead of
                // fetching again.
                UpdateFlag = false;

                // The cached list is cleared and refilled in place rather than replaced.
                DataLists.Clear();
                //聯盟列表
                var lists = data["list"];
                foreach (var item in lists)
                {
                    AllianceRowInfoData info = new AllianceRowInfoData(item.Value);
                    DataLists.Add(info);
                }

                //自己的資料
                var self = data["self"]; //0 排名 1 資料
                // The own-alliance entry and rank are replaced as a whole.
                SelfData = new AllianceRowInfoData(self[1]);
                SelfRank = (int) self[0];

                //更新UI
                updateUI();
            }
            else
            {
                // Any nonzero status shows string 152 and leaves the flag set, so the next
                // updateUI requests again.
                int error = 152;
                CommonMessage.createOkUI(PBSettingsV3.League.String[error].Msg, null, string.Empty, string.Empty);
            }
        }
    }
    #endregion
}
