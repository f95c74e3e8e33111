/*
 * Hosts the alliance ranking screen. init adds a title bar whose return action sends the player
 * back to the alliance lobby, then opens the search view. OnSwitchType swaps UIPos between
 * AllianceRankInUI and an AllianceSearchListUI in SEARCH mode and lights the matching mode button.
 */
using Assets.Alliance.Scripts;
using Assets.Alliance.Scripts.Enums;
using Common.Settings;
using HeavyDutyInspector;
using System;
using UnityEngine;

public class AllianceRankUI : MonoBehaviour
{

    [Comment("UI容器", CommentType.Info)]
    public GameObject UIPos;

    [Comment("模式按鈕", CommentType.Info)]
    public GameObject[] ModeBtns;

    private RankUIType _mode;

    static public GameObject addObject(GameObject parent)
    {
        GameObject asset = Resources.Load("Alliance/Prefab/AllianceRankUI", typeof(GameObject)) as GameObject;
        if (asset == null) return null;

        //載入
        GameObject go = parent.ExAddChild(asset);
        go.transform.GetComponent<AllianceRankUI>().init();
        return go;
    }

    private void init()
    {
        string titleTxt = PBSettingsV3.League.String[104].Msg;
        UITitle.CreateTitle(gameObject, titleTxt, OnReturn);
        OnSwitchType((int)RankUIType.SEARCH);
    }

    public void OnSwitchType(int type)
    {
        _mode = (RankUIType)type;
        updateUI();
    }

    private void updateUI()
    {
        ModeBtns.ForEach(x => { x.SetActive(false); });
        UIPos.ExRemoveAllChildren();
        switch (_mode)
        {
            case RankUIType.RANK:       AllianceRankInUI.addObject(UIPos);                                  break;
            case RankUIType.SEARCH:     AllianceSearchListUI.addObject(UIPos, AllianceRowInfoUIType.SEARCH); break;
        }
        // Buttons are indexed by enum value minus one, e.g. a mode of value 1 lights ModeBtns[0].
        ModeBtns[(int)(_mode - 1)].SetActive(true);
    }

    public Action OnReturn
    {
        get
        {
            // Each read builds a new delegate; it sets the in-alliance view to LOBBY and then asks
            // AllianceController to rebuild the stage.
            return () =>
            {
                AllianceConfig.ThisUIData.InAllianceType = InUIType.LOBBY;
                AllianceController.UpdateStage();
            };
        }
    }
}
