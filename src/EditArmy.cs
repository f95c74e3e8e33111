/*
 * Panel for choosing the army (tech) of the hero at ChangeIndex in a temporary team. init stores
 * the EditUIData, clears the UI, wires _TeamEditArmy with OnReturn and calls FilterList.
 * FilterList filters the armies for that hero, moves the currently assigned army to the front,
 * sizes the scroll list and shows the first entry. TempTeamDats.OnClickTempChangeTecID holds the
 * pending choice that this panel and the cards share. While connected to the server, the panel
 * handles CLICK_ARMY_ITEM events sent by EditArmyCard. A commit writes the tech ID into the
 * temporary team, sets ChangeFlag, dispatches CHANGE_PLAYER_UI back to Main and destroys the
 * panel.
 */
using UnityEngine.UI;
using UnityEngine;
using UniLinq;

using Assets.Common.Scripts.Datas.UIData;
using Common.Players;
using Common.Settings;
using Common.Audio;
using static Common.Data.PBDatas;
using Assets.Common.Scripts.Event;
using EditDataEvent = Assets.Common.Scripts.Event.EditDataEvent;
using Dialogue;
using System.Collections.Generic;

public class EditArmy : MonoBehaviour {

    /// <summary>
    /// 部隊是否有Match
    /// </summary>
    private bool IsAnyMatch { get; set; }

    /// <summary>
    /// Filtered and reordered list behind the scroll rows. FilterList hands this same list
    /// reference to _TeamEditArmy.
    /// </summary>
    private List<PlayerNewArmy> _armyList;
    public EditUIData _uiData;
    public TeamEditArmy _TeamEditArmy;


    ///  <summary>
    /// 部隊和英雄是否有加成的Icon
    /// </summary>
    [HeavyDutyInspector.Comment("部隊和英雄是否有加成的Icon", HeavyDutyInspector.CommentType.Info)]

    public
    GameObject[] Addition;
    ///  <summary>
    /// 角色職業Icon 步 騎 弓 輔 策
    /// </summary>
    [HeavyDutyInspector.Comment("角色職業Icon 步 騎 弓 輔 策", HeavyDutyInspector.CommentType.Info)]
    public  Image UIPosition;
    ///  <summary>
    /// 角色Attribute Icon 
    /// </summary>
    [HeavyDutyInspector.Comment("角色Attribute Icon ", HeavyDutyInspector.CommentType.Info)]
    public  Image UIAttribute;
    ///  <summary>
    /// Army數量
    /// </summary>
    [HeavyDutyInspector.Comment("Army數量", HeavyDutyInspector.CommentType.Info)]
    public  Text PlayersNum;
    ///  <summary>
    /// 選單物件
    /// </summary> LayoutGroup 
    [HeavyDutyInspector.Comment("選單物件", HeavyDutyInspector.CommentType.Info)]
    public  ScrollRectV2 LayoutGroup;
    ///  <summary>
    /// 篩選Title
    /// </summary>
    [HeavyDutyInspector.Comment("篩選Title", HeavyDutyInspector.CommentType.Info)]
    public  Text SelectTitle;
    ///  <summary>
    /// 選擇按鈕
    /// </summary>
    [HeavyDutyInspector.Comment("選擇按鈕", HeavyDutyInspector.CommentType.Info)]
    public  ButtonEx2 SelectBtn;
    ///  <summary>
    /// 下方檢視比較面板
    /// </summary>
    [HeavyDutyInspector.Comment("下方檢視比較面板", HeavyDutyInspector.CommentType.Info)]
    public EditHeroCompare ComparePanel;


    ///  <summary>
    /// 部隊姓名
    /// </summary>
    [HeavyDutyInspector.Comment("部隊姓名", HeavyDutyInspector.CommentType.Info)]
    public Text armyNameTxt;

    ///  <summary>
    /// 部隊特性
    /// </summary>
    [HeavyDutyInspector.Comment("部隊特性", HeavyDutyInspector.CommentType.Info)]
    public Text attributeTxt;

    public static GameObject initialAndShow(GameObject parentObj, EditUIData data) {
        GameObject cardObj = Resources.Load("Edit/Prefab/EditArmyPanel", typeof(GameObject)) as GameObject;
        GameObject tempobj = parentObj.ExAddChild(cardObj);
        tempobj.GetComponent<EditArmy>().init(data);
        return tempobj;
    }

    /// <summary>
    /// _TeamEditArmy.init runs before FilterList, which then gives it the filtered list.
    /// </summary>
    public void init(EditUIData data) {
        _uiData = data;
        SelectBtn.interactable = false;
        ComparePanel.Clear();
        armyNameTxt.text = string.Empty;
        attributeTxt.text = string.Empty;
        _TeamEditArmy.init(data,null, OnReturn);
        setPlayerList();
        SetIsFirst(false);
        FilterList();
    }


    public void OnClickFilter() {
        PlayerClassifyUI.Show(_uiData.FilterArmyData, FilterList, SortMsgType.ARMY);
    }

    /// <summary>
    /// When the current army passes the filter, ResetIndexForList makes it item 0, so updataInfo
    /// compares it with itself and its card shows Select. An empty result runs ClearInfo, which
    /// sets the pending ID to 0.
    /// </summary>
    public void FilterList() {

        if (SelectTitle != null) {
            SelectTitle.text = SortCardMethod.GetTitle(_uiData.FilterArmyData.Type);
        }
        _armyList = SortCardMethod.GetArmyFilterList(_uiData.TecArmyList, _uiData.FilterArmyData, Hero);
        ResetIndexForList();
        _TeamEditArmy._armyList = _armyList;
        LayoutGroup.itemCount = _armyList.Count;
        if (LayoutGroup.itemCount > 0) {
            LayoutGroup.ScrollToItem(0);
            updataInfo(_armyList[0].TecID);
            ThisUIData.TempTeamDats.OnClickTempChangeTecID = _armyList[0].TecID;
        }
        else {
            ClearInfo();
        }
    }

    /// <summary>
    /// Looked up again from the temporary team on every access; updataInfo reads it several times.
    /// </summary>
    PlayerDB Hero {
        get {
            string nowPlayerData = (string)_uiData.TempTeamDats.PlayerId[_uiData.ChangeIndex];
            PlayerDB nowPlayer=PlayerData.GetPlayerByPlayerId(nowPlayerData);
            return nowPlayer;
        }
    }

    /// <summary>
    /// Puts OldTecID first and keeps the rest in order. For example, [7,3,9] with old ID 3 becomes
    /// [3,7,9]; if 3 is absent the order does not change. Only the first duplicate of the old ID is
    /// kept.
    /// </summary>
    public void ResetIndexForList() {
        int oldID = OldTecID;
        List<PlayerNewArmy> list = new List<PlayerNewArmy>();
        if (_armyList.Where(c => c.TecID == oldID).Count() > 0)
            list.Add(_armyList.Where(c => c.TecID == oldID).FirstOrDefault());
        _armyList.Where(c => c.TecID != oldID).ToList()
            .ForEach(c => list.Add(c));
        _armyList = list;
    }

    /// <summary>
    /// Subscribes to the EditController's UI data event; OnDisable removes it under the same
    /// connection check.
    /// </summary>
    void OnEnable() {
        if (Engine.Net.NetManager.IsConnectToServer()) {
            ((EditUIData)Common.Data.PBDatas.UIDatas.UI(SID.EditController)).EditEvent.AddCallback(EditDataEvent.EditDataType.CLICK_ARMY_ITEM, OnClickSmallCard);
        }
    }

    void OnDisable() {
        if (Engine.Net.NetManager.IsConnectToServer()) {
            ((EditUIData)Common.Data.PBDatas.UIDatas.UI(SID.EditController)).EditEvent.RemoveCallback(EditDataEvent.EditDataType.CLICK_ARMY_ITEM, OnClickSmallCard);
        }
    }

    /// <summary>
    /// Shows the count of the unfiltered TecArmyList, formatted through string setting 1057.
    /// </summary>
    void setPlayerList() {
        PlayersNum.text = PBSettingsV3.String[1057].Msg.ExCombineString(_uiData.TecArmyList.Count);
    }

    EditUIData ThisUIData {
        get {
            return _uiData;
        }
    }

    ///  <summary>
    /// 換
    /// </summary>
    public void OnClickChange(){
        // Commits the first active card that shows its replace label. It returns without change
        // when there is none, for example when the current army is selected, since that card shows
        // Select instead.
        EditArmyCard[] _arrCards = LayoutGroup.GetComponentsInChildren<EditArmyCard>();
        var _list = _arrCards.Where(c => c.gameObject.activeInHierarchy && c.ReplaceLable.activeInHierarchy).ToList();
        if(_list.Count==0){
            return;
        }
        ThisUIData.TempTeamDats.OnClickTempChangeTecID = _list[0].TecID;
        clickChangePlayer();
    }

    /// <summary>
    /// param[0] is the tech ID and param[1] the bDefault flag from EditArmyCard.OnClick. A click on
    /// the ID that is already pending commits it, unless that ID is the current army or the flag is
    /// set. For example, with 5 pending and current army 3, clicking 5 commits, while clicking 3
    /// only refreshes the info.
    /// </summary>
    public void OnClickSmallCard(object[] param) {
        int id = (int)param[0];
        bool _flag = (bool)param[1];

        bool _atOnce=ThisUIData.TempTeamDats.OnClickTempChangeTecID == id;

        ThisUIData.TempTeamDats.OnClickTempChangeTecID = id;
        SelectBtn.interactable = true;
        if (_atOnce && OldTecID != id && !_flag) {
            clickChangePlayer();
        }
        else {
            updataInfo(id);
        }
    }


    /// <summary>
    /// Commits the pending tech ID into the temporary team slot and leaves the panel.
    /// </summary>
    void clickChangePlayer() {

        int tecID = ThisUIData.TempTeamDats.OnClickTempChangeTecID;
        _uiData.TempTeamDats.SetPlayerTecArmy(_uiData.ChangeIndex, tecID);
        PlayerNewArmy _newarmy = new PlayerNewArmy(tecID);
        _uiData.ChangeFlag = true;
        PBAudio.Play(AudioID.Replace);
        GoChangeUI();
    }

    /// <summary>
    /// Tells the controller to show Main, checks for the TeamChangeArmy dialogue and destroys the
    /// panel last.
    /// </summary>
    void GoChangeUI() {
        _uiData.EditEvent.DispatchCallback(EditDataEvent.EditDataType.CHANGE_PLAYER_UI, EditController.UIType.Main, true);
        DialogueManager.CheckAndShowDialogue(SID.EditController, MainControl.NowCanvas, new object[] { DialogueTriggerType.TeamChangeArmy }, null);
        UnityEngine.Object.Destroy(this.gameObject);
    }

    /// <summary>
    /// Army currently assigned to the slot being edited in the temporary team.
    /// </summary>
    int OldTecID {
        get {
			return (int)_uiData.TempTeamDats.TecId[_uiData.ChangeIndex];
        }
    }

    Json TempPlayerIDs {
        get {
            return _uiData.TempTeamDats.PlayerId;
        }
    }

    /// <summary>
    /// Compares the current army with the selected one, then clears every card label and bonus icon
    /// before setting them again.
    /// </summary>
    void updataInfo(int tecID) {
        PlayerNewArmy _selArmy = PlayerData.GetArmyById(tecID);
        PlayerNewArmy _curArmy = PlayerData.GetArmyById(OldTecID);
        ComparePanel.SetArmyCompare(_curArmy, _selArmy, Hero);
        armyNameTxt.text = _selArmy.Name;
        attributeTxt.text = _selArmy.ArmyAbilityDescription;
        EditArmyCard[] _arrCards = LayoutGroup.GetComponentsInChildren<EditArmyCard>();
        _arrCards.ForEach(c => c.Select = false);        
        _arrCards.ForEach(c => c.ReplaceLable.SetActive(false));
        Addition.ForEach(c => c.SetActive(false));


        MainControl.Instance.SourceManager.SepIconSetting.Set(UIPosition, _selArmy.Sep);
        MainControl.Instance.SourceManager.AttributeIconSetting.Set(UIAttribute, _selArmy.Attribute);
        // One point each for matching attribute and position: both match → Addition[1], one match
        // → Addition[0], none → no icon, so Addition needs at least two entries.
        int _matchCount = 0;
        if (Hero.Attribute == _selArmy.Attribute) {
            _matchCount++;
        }

        if (Hero.Sep == _selArmy.Sep) {
            _matchCount++;
        }
        IsAnyMatch = _matchCount > 0;        
        if (_matchCount > 0) {
            Addition[_matchCount - 1].SetActive(true);
        }


        // An icon that does not match the hero is dimmed to alpha 60.
        UIAttribute.color = (Hero.Attribute != _selArmy.Attribute
            ? new Color32(255, 255, 255, 60) : new Color32(255, 255, 255, 255));
        UIPosition.color = (Hero.Sep != _selArmy.Sep ? new Color32(255, 255, 255, 60) : new Color32(255, 255, 255, 255));





        // If the selected card has no row built in the scroll view, the labels stay cleared;
        // SetCardBox sets them when the row is created.
        EditArmyCard _selCard = _arrCards.FirstOrDefault(c => c.TecID == tecID);
        if (_selCard == null) {
            return;
        }

        // The current army gets the Select label, and any other choice gets the replace label that
        // OnClickChange looks for.
        if (tecID == OldTecID && tecID == ThisUIData.TempTeamDats.OnClickTempChangeTecID) {
            _arrCards.FirstOrDefault(c => c.TecID == tecID).Select = true;
        }
        else {
            _arrCards.FirstOrDefault(c => c.TecID == tecID).ReplaceLable.SetActive(true);
        }

    }

    void ClearInfo() {
        ComparePanel.Clear();
        armyNameTxt.text = string.Empty;
        attributeTxt.text = string.Empty;
        // Alpha 0 hides both icons fully, and a pending ID of 0 means nothing is chosen.
        UIAttribute.color = new Color32(255, 255, 255, 0);
        UIPosition.color = new Color32(255, 255, 255, 0);
        ThisUIData.TempTeamDats.OnClickTempChangeTecID = 0;
        Addition.ForEach(c => c.SetActive(false));
    }

    /// <summary>
    /// Returns to Main without committing a change.
    /// </summary>
    public System.Action OnReturn {
        get {
            return () => {
                GoChangeUI();
            };
        }
    }

    ///  <summary>
    /// 是否為第一次進入
    /// </summary>
    public void SetIsFirst(bool isFirst) {
        _TeamEditArmy.IsFirst = isFirst;
    }

    /// <summary>
    /// Scroll-row callback: it passes the first list entry's ID as the focus ID, or 0 when the list
    /// is empty.
    /// </summary>
    public void SetCardBox(int index, GameObject go) {
        go.SetActive(true);
        int _targetId = _armyList.Count <= 0 ? 0 : _armyList[0].TecID;
        _TeamEditArmy.SetCardBox(index, go, _targetId, Hero);


    }

    public void OnMatchTip() {
        if (!IsAnyMatch) return;
        TipManager.ShowTip(Tip.TipID.NormalTip, PBSettingsV3.String[1070].Msg, new Vector2(-160f, -346f));
    }

    public void SetHideCardBox(GameObject go) {
        go.SetActive(false);
    }
}
