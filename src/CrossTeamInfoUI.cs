/*
 * Shows the opponent's attack or defense lineup from a CrossAtkDefData. init creates a title and
 * stores its text, then shows the attack view. SetType switches through the UITypeMode setter,
 * which shows the matching mode button, panel and title, and builds each lineup once. OnReturn
 * clears the containers, the cached lineups and the data before destroying the window.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Common.Data;
using Common.Players;
using Common.Settings;
using Engine.Utility;
using HeavyDutyInspector;
using Json = System.Collections.Generic.Dictionary<string, object>;
using JsonArray = System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>>;
using Common.UI;
using Cyrevio.UI;
using Assets.Common.Scripts.Datas.UIData;
using Engine.Net;

/// <summary>
/// 雙敗賽 敵方對戰情報
/// </summary>
public class CrossTeamInfoUI : MonoBehaviour
{
    [Comment("攻擊陣容容器", CommentType.Info)]
    public GameObject AttackPos;

    [Comment("防禦陣容容器", CommentType.Info)]
    public GameObject DefensePos;

    [Comment("攻防UI", CommentType.Info)]
    public GameObject[] AttackDefenseUI;

    [Comment("切換UI按鈕", CommentType.Info)]
    public GameObject[] UIModeBtn;

    private GameObject _attackObj;
    private GameObject _defenseObj;
    private CrossUIType _uiType;

    private Text TitleTxt;

    private CrossAtkDefData _info;

    public static GameObject addObject(GameObject parent, CrossAtkDefData data)
    {
        var prefab = Resources.Load("Cross/Prefab/CrossTeamInfoUI", typeof(GameObject)) as GameObject;
        var obj = parent.ExAddChild(prefab);
        obj.transform.GetComponent<CrossTeamInfoUI>().init(data);
        return obj;
    }

    public void init(CrossAtkDefData data)
    {
        if (!NetManager.IsConnectToServer())
        {
            return;
        }
        var obj = UITitle.CreateTitle(gameObject, PBSettingsV3.Cross.String[23].Msg, OnReturn);
        // TitleTxt must be set before SetType, because the UITypeMode setter writes the title.
        TitleTxt = obj.transform.GetComponent<UITitle>().Title;
        _info = data;
        SetType((int) CrossUIType.NORMAL);
    }
    

    public void SetType(int type)
    {
        UITypeMode = (CrossUIType)type;

        // Each lineup is built on first entry to its mode and reused afterwards.
        if (UITypeMode == CrossUIType.NORMAL && _attackObj == null)    //攻隊
        {
            AttackPos.ExRemoveAllChildren();
            _attackObj = WarTeamGroup.addObject(AttackPos, _info.AttackLists, _info.WeapoinId, true);
        }

        if (UITypeMode == CrossUIType.FIGHT && _defenseObj == null)    //防隊
        {
            DefensePos.ExRemoveAllChildren();
            _defenseObj = TeamDefenseInfo.addObject(DefensePos, _info.DefenseLists);
        }
    }

    //控制各種內頁顯示
    private CrossUIType UITypeMode
    {
        get { return _uiType; }
        set
        {
            _uiType = value;

            UIModeBtn.ForEach(x =>
            {
                x.SetActive(false);
            });

            AttackDefenseUI.ForEach(x =>
            {
                x.SetActive(false);
            });

            // The enum's integer value indexes both arrays, so their order must follow
            // CrossUIType.
            UIModeBtn[(int) _uiType].SetActive(true);
            AttackDefenseUI[(int) _uiType].SetActive(true);

            // Mode 0 shows message 23, the same text as the initial title; any other mode shows
            // 24.
            var nStr = (int)_uiType == 0 ? 23 : 24;
            TitleTxt.text = PBSettingsV3.Cross.String[nStr].Msg;
        }
    }

    public Action OnReturn
    {
        get
        {
            return () =>
            {
                AttackPos.ExRemoveAllChildren();
                DefensePos.ExRemoveAllChildren();
                _attackObj = null;
                _defenseObj = null;
                // ClearData is called on the data object passed to addObject, before the window is
                // destroyed.
                _info.ClearData();
                DestroyObject(gameObject);
            };
        }
    }
}
