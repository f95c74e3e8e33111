/*
 * Shows a recorded battle. It holds summary rows for the user and a named opponent, plus the
 * attack or defense lineup of the record chosen by a tab. init creates a title whose return action
 * destroys the window, turns the points panels on, fills the rows and opens the attack view.
 * SwitchTab clears the lineup containers, selects the record from the tab name and reopens the
 * attack view. SetType builds each lineup lazily and caches it in _attackObj or _defenseObj until
 * the next ClearContainer.
 */
using System;
using System.Collections.Generic;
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
using Cyrevio.UI;
using Assets.Common.Scripts.Datas.UIData;
using Engine.Net;

/// <summary>
/// 戰神賽 戰况查看
/// </summary>
public class CrossRpTeamInfoUI : MonoBehaviour
{
    [Comment("攻擊陣容容器", CommentType.Info)]
    public GameObject AttackPos;

    [Comment("防禦陣容容器", CommentType.Info)]
    public GameObject DefensePos;

    [Comment("分階TAB", CommentType.Info)]
    public TabButton[] TabButtons;

    [Comment("攻防UI", CommentType.Info)]
    public GameObject[] AttackDefenseUI;

    [Comment("對戰資訊", CommentType.Info)]
    public CrossRpTabObj[] RpTabObj;

    [Comment("數值資訊", CommentType.Info)]
    public WarPuzzlePanel AbilityInfo;

    [Comment("面版切換", CommentType.Info)]
    public Text SwitchText;

    private GameObject _attackObj;
    private GameObject _defenseObj;
    private CrossUIType _uiType;
    private int _nowIndex;
    private string _targetName;

    private bool _pointShow;

    public static GameObject addObject(GameObject parent, string name)
    {
        var prefab = Resources.Load("Cross/Prefab/CrossRpTeamInfoUI", typeof(GameObject)) as GameObject;
        var obj = parent.ExAddChild(prefab);
        obj.transform.GetComponent<CrossRpTeamInfoUI>().init(name);
        return obj;
    }

    private void init(string name)
    {
        if (!NetManager.IsConnectToServer())
        {
            return;
        }

        // _pointShow starts false so that the toggle called just below flips it to true and shows
        // the points panels.
        _pointShow = false;
        _targetName = name;
        _uiType = CrossUIType.NORMAL;
        _nowIndex = 0;

        var obj = UITitle.CreateTitle(gameObject, PBSettingsV3.Cross.String[25].Msg, OnReturn);

        OnShowPointObj();
        SetRpInfo();

        SetType((int) CrossUIType.NORMAL);
    }

    /// <summary>
    /// 整理戰况資訊
    /// </summary>
    private void SetRpInfo()
    {
        // Rows 0 and 1 get record 0 under the user's nickname, and rows 2 and 3 get record 1 under
        // the opponent's name. Empty slots are skipped, but the array needs at least four entries.
        if (RpTabObj[0])
        {
            RpTabObj[0].SetInfo(PBDatas.UserData.NickName, GetBattleInfo(0));
        }

        if (RpTabObj[1])
        {
            RpTabObj[1].SetInfo(PBDatas.UserData.NickName, GetBattleInfo(0));
        }

        if (RpTabObj[2])
        {
            RpTabObj[2].SetInfo(_targetName, GetBattleInfo(1));
        }

        if (RpTabObj[3])
        {
            RpTabObj[3].SetInfo(_targetName, GetBattleInfo(1));
        }
    }

    ///  <summary>
    ///  切換積分顯示
    /// </summary>
    public void OnShowPointObj()
    {
        _pointShow = !_pointShow;
        // The switch label reads message 75 while points are shown and 76 while they are hidden.
        var nStr = !_pointShow ? 76 : 75;
        SwitchText.text = PBSettingsV3.Cross.String[nStr].Msg;
        RpTabObj.ForEach(x =>
        {
            x.OpenPointObj(_pointShow);
        });
    }

    public Action OnReturn
    {
        get
        {
            return () =>
            {
                DestroyObject(gameObject);
            };
        }
    }

    private CrossUIData ThisUIData
    {
        get { return (CrossUIData) PBDatas.UIDatas.UI(SID.CrossController); }
    }

    private CrossAtkDefData GetAttackDefenseList
    {
        get { return RecordInfo.AtkInfo; }
    }

    private CrossRecordTeamData RecordInfo
    {
        get
        {
            // The record is chosen by _nowIndex, the tab currently selected, unlike the summary
            // rows, which use fixed indices.
            var nTmp = ThisUIData.GetRecordTeamData(_nowIndex);
            return nTmp;
        }
    }

    private CrossBattleInfo GetBattleInfo(int index)
    {
        var nTmp = ThisUIData.GetRecordTeamData(index);
        return nTmp.BattleInfo;
    }

    private void ClearContainer()
    {
        AttackPos.ExRemoveAllChildren();
        DefensePos.ExRemoveAllChildren();
        // Dropping the cached references lets SetType build both lineups again for the new record.
        _attackObj = null;
        _defenseObj = null;
    }

    public void SwitchTab(TabButton btn)
    {
        ClearContainer();
        var strTemp = btn.name.Replace("Button", string.Empty);
        // "Button2" becomes record index 1.
        _nowIndex = int.Parse(strTemp) - 1;
        SetType((int) CrossUIType.NORMAL);
    }

    public void SetType(int type)
    {
        _uiType = (CrossUIType)type;

        // The attack group is built only when no cached one exists for the current record.
        if (_uiType == CrossUIType.NORMAL && _attackObj == null)    //攻隊
        {
            AttackPos.ExRemoveAllChildren();
            _attackObj = WarTeamGroup.addObject(AttackPos, GetAttackDefenseList.AttackLists, GetAttackDefenseList.WeapoinId, false);
        }

        if (_uiType == CrossUIType.FIGHT && _defenseObj == null)    //防隊
        {
            DefensePos.ExRemoveAllChildren();
            _defenseObj = TeamDefense.addObject(DefensePos, GetAttackDefenseList.DefenseLists, false, true);
        }

        // For any type other than NORMAL or FIGHT, the stats panel gets an empty list.
        var infoData = new List<PlayerDB>();

        switch (_uiType)
        {
            case CrossUIType.NORMAL :
                infoData = GetAttackDefenseList.AttackLists;
                break;

            case CrossUIType.FIGHT :
                infoData = GetAttackDefenseList.DefenseLists;
                break;
        }

        //設置數值資訊
        AbilityInfo.SetTeamInfo(infoData);

        AttackDefenseUI.ForEach(x =>
        {
            x.SetActive(false);
        });

        // The enum's integer value indexes AttackDefenseUI, so the array order must follow
        // CrossUIType.
        AttackDefenseUI[(int)_uiType].SetActive(true);

    }
}
