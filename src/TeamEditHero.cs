/*
 * Drives a scrollable list of hero cards for choosing a player, either in the team edit screen or
 * in the citadel screen. init stores the sort settings, team JSON and callbacks, then calls
 * FilterList. FilterList rebuilds _heroList from the filtered hero list, reorders it with the
 * current player first, then team members, then the rest, clears the compare panels and resets the
 * scroll item count. The card binders highlight the matching card, and the first card bound after
 * a filter is selected automatically through the _selectMode flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Common.Scripts.Datas.UIData;
using UnityEngine;
using UnityEngine.UI;
using static Common.Data.PBDatas;
using Common.Settings;

public class TeamEditHero : MonoBehaviour {
    

    [HeavyDutyInspector.Comment("副標題", HeavyDutyInspector.CommentType.Info)]
    public Text TitleTxt;
    public EditUIData _uiData;

    [HeavyDutyInspector.Comment("球員數量", HeavyDutyInspector.CommentType.Info)]    
    public Text PlayersNum;
    [HeavyDutyInspector.Comment("選單物件", HeavyDutyInspector.CommentType.Info)]    
    public ScrollRectV2 LayoutGroup;

    [HeavyDutyInspector.Comment("篩選Title", HeavyDutyInspector.CommentType.Info)]    
    public Text SelectTitle;

    List<string> _heroList;
    SortData _sortData;

    System.Action<object[]> _clickSmallCard;
    Action _clickReturn;
    Json _list;
    
    public void init(SortData sortData,Json list, System.Action<object[]> clickSmallCard,System.Action clickReturn) {
        // Without a server connection init returns before storing anything.
        if (!Engine.Net.NetManager.IsConnectToServer()) {
            return;
        }
        if (UserData.TutorialId == TutorialStep.EDIT_TEAM) {
            // During the EDIT_TEAM tutorial step scrolling is turned off on both axes.
            LayoutGroup.scrolling = new UnityEngine.UI.ScrollRectV2.AxisSturct(false, false);
        }
        _sortData = sortData;
        _list = list;
        _clickSmallCard = clickSmallCard;
        _clickReturn = clickReturn;
        UITitle.CreateTitle(gameObject, PBSettingsV3.String[1055].Msg,OnReturn);
        PlayersNum.text = PlayerData.GetPlayerNumStr;
        FilterList();
    }

    public void SetCardBox(int index, GameObject go) {
        var EditSmallCard = go.GetComponent<EditCitadelCard>();
        string hero = _heroList[index];
        if (hero == "194") {
            DebugEx.Log("here");
        }
        bool isSelect = false;
        // The first bind of index 0 after FilterList selects it and fires the click callback as if
        // it were tapped, and later binds use the saved selection.
        if (!_selectMode && index == 0) {
            isSelect = true;
            _selectMode = true;
            _clickSmallCard.Invoke(new object[] {hero});
        } else {
            // Citadel cards are highlighted when they match CitadelUIData.SelectPID.
            isSelect = (UIDatas.UI(SID.CitadelController) as CitadelUIData).SelectPID == hero;
        }
        
        EditSmallCard.SetData(_heroList[index], _list, _clickSmallCard,isSelect);
    }

    public void SetHideCardBox(GameObject go) {
    }
     
    public void SetHeroEditCardBox(int index, GameObject go) {
        var ui = UIDatas.UI(SID.EditController) as EditUIData;
        var EditSmallCard = go.GetComponent<EditSmallCard>();
        string hero = _heroList[index];
        bool isSelect = false;
        if (!_selectMode && index == 0) {
            isSelect = true;
            _selectMode = true;
            _clickSmallCard.Invoke(new object[] {hero});
        } else {
            // Edit cards are highlighted when they match the pid stored by the last temp-team
            // change click.
            isSelect = ui.TempTeamDats.OnClickTempChangePid == hero;
        }
        
        EditSmallCard.SetData(_heroList[index], ui.TempTeamDats.PlayerId, _clickSmallCard, ui,isSelect);
    }
    
    public void OnClickFilter() {
        // FilterList is passed as the callback, so the list is rebuilt when the filter changes.
        PlayerClassifyUI.Show(_sortData, FilterList, SortMsgType.NORMAL);
    }

    public void FilterList() {
        if (SelectTitle != null) {
            SelectTitle.text = SortCardMethod.GetTitle(_sortData.Type);
        }
        
        //注意:点击列表页面后应该将上一个选择世界杯球员的ID设置为""否则会影响到列表中球员选择上场的状态
        _heroList = SortCardMethod.GetFilterList(PlayerData.GetHeroList, _sortData);
        ResetIndexForList();
        // The component getters return null when the component is absent, so only the controller
        // on this object that matches the active sub-UI is cleared.
        if (EditHero && PBStage.SubUISID == SID.EditController) {
            EditHero._changePid = string.Empty;
            EditHero.ComparePanel.Clear();
        }

        if (CitadelHero && PBStage.SubUISID == SID.CitadelController) {
            CitadelHero._changePid = string.Empty;
            CitadelHero.ComparePanel.Clear();
        }
        // Reset so that the next bind of index 0 auto-selects again.
        _selectMode = false;
        LayoutGroup.itemCount = _heroList.Count;
        if (LayoutGroup.itemCount > 0)
        {
            LayoutGroup.ScrollToItem(0,false);
        }
    }

    bool _selectMode = false;
    
    public CitadelChooseHero CitadelHero {
        get { return gameObject.GetComponent<CitadelChooseHero>(); }
    }
    
    public EditHeroNew EditHero {
        get { return gameObject.GetComponent<EditHeroNew>(); }
    }

    /// <summary>
    /// Example: with _heroList [A,B,C,D], current pid C and a team holding A and D, the result is
    /// [C,A,D,B].
    /// </summary>
    public void ResetIndexForList() {
        List<string> targetList = new List<string>();
        List<string> leftList = new List<string>();
        string currentPID = string.Empty;
        if (PBStage.SubUISID == SID.EditController) {
            var ui = UIDatas.UI(SID.EditController) as EditUIData;
            var data = ui.TempTeamDats;
            // ChangeIndex is used as the key into the temp team's PlayerId JSON.
            currentPID = (string) data.PlayerId[ui.ChangeIndex];
            if (_heroList.Where(c => c == currentPID).Count() != 0) {
                targetList.Add(currentPID);    
            }
            
            for (int i = 0; i < _heroList.Count; i++) {
                string tempPID = _heroList[i];
                if (tempPID == currentPID) {
                    continue;
                }
                if (IsInCurrentTeam(tempPID,ui.TempTeamDats.PlayerId)) {
                    targetList.Add(tempPID);
                } else {
                    leftList.Add(tempPID);
                }
            }
            // Each group keeps its relative order from the filtered list.
            leftList.ForEach(c => targetList.Add(c));
        } else {
            var ui = UIDatas.UI(SID.CitadelController) as CitadelUIData;
            // The citadel branch uses BeforeUsedPID as the current pid and the JSON from init as
            // the team.
            currentPID = ui.BeforeUsedPID;
            if (_heroList.Where(c => c == currentPID).Count() != 0) {
                targetList.Add(currentPID);    
            }
            
            for (int i = 0; i < _heroList.Count; i++) {
                string tempPID = _heroList[i];
                if (tempPID == currentPID) {
                    continue;
                }
                if (IsInCurrentTeam(tempPID,_list)) {
                    targetList.Add(tempPID);
                } else {
                    leftList.Add(tempPID);
                }
            }
            leftList.ForEach(c => targetList.Add(c));
        }
        
        _heroList = targetList; 
    }

    bool IsInCurrentTeam(string tempPID, Json list) {
        // Linear scan over the JSON values, compared as strings.
        foreach (var p in list) {
            string pid = (string)p.Value;
            if (pid == tempPID) {
                return true;
            }
        }
        return false;
    }

    public void OnUpdateEditSelectHero(string pid) {
        var ui = UIDatas.UI(SID.EditController) as EditUIData;
        EditSmallCard[] smallCards = LayoutGroup.GetComponentsInChildren<EditSmallCard>();
        var select = smallCards.Where(x=>x.PID == pid && x.Select).ToList();
        // If a card for this pid is already selected, nothing changes.
        if(select.Count > 0)return;
        foreach (EditSmallCard smallCard in smallCards) {
            //防止同時生成多個重複ID的武將導致兩個武將的卡片同時亮起
            if (smallCard.PID == pid && smallCard.Select) continue;
            // Every other card is selected exactly when its PID equals pid.
            smallCard.Select = smallCard.PID == pid;
        }
    }
    
    public Action OnReturn {
        get {
            // A new delegate is built on each get and reads _clickReturn only when it is invoked.
            return delegate { _clickReturn.Invoke(); };
        }
    }
    
}
