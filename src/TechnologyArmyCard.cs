/*
 * Renders one technology entry as an army card. SetData checks whether the entry's tech ID is
 * among the current team's tech IDs and shows the in-use label. It then switches the status label
 * through ResetTecTable and builds or refreshes a small army card under ArmyPoint. The edit UI
 * data is fetched during SetData and kept in _data, so OnClick does nothing until SetData has run
 * once; after that, a click plays a sound and dispatches CLICK_ARMY_ITEM with the stored TecStruct
 * to the edit page's event.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Common.Scripts.Datas.UIData;
using Assets.Common.Scripts.Event;
using EditDataEvent = Assets.Common.Scripts.Event.EditDataEvent;
using Common.Players;
using UnityEngine.UI;
using UnityEngine.Events;
using Common.Settings;
using static Common.Data.PBDatas;
using Common.Data;

public class TechnologyArmyCard : MonoBehaviour
{
    /// <summary>
    /// Edit page UI data looked up in SetData; it stays null until SetData runs, and OnClick checks
    /// for that.
    /// </summary>
    private EditUIData _data;

    [HeavyDutyInspector.Comment("科技院用標籤 - 鎖定 - 可解鎖 - 可升級 - 可進化", HeavyDutyInspector.CommentType.Info)]
    public GameObject[] TechnologyLabels;

    [HeavyDutyInspector.Comment("進化標籤內ICON", HeavyDutyInspector.CommentType.Info)]
    public GameObject TecEvoIcon;

    [HeavyDutyInspector.Comment("科技院用標籤 - 使用中", HeavyDutyInspector.CommentType.Info)]
    public GameObject TecUseLabels;    

    [HeavyDutyInspector.Comment("部隊位置", HeavyDutyInspector.CommentType.Info)]
    public GameObject ArmyPoint;

    public TechnologyMainStruct TecStruct;
    

    public void SetData(TechnologyMainStruct tecStruct)
    {
        PlayerTeamData data = PlayerData.GetCurrentTeamData();
        var isUsed = false;
        var teamTec = data.TecId;
        // Team tech values are Json, and each is cast to int and compared, so isUsed ends true if
        // any one matches; for example, TecID 5 with team values {3, 5} shows the in-use label.
        foreach (KeyValuePair<string, Json> pair in teamTec)
        {
            var itemId = pair.Value;
            if (tecStruct.TecID == (int)itemId)
                isUsed = true;
        }
        TecUseLabels.SetActive(isUsed);

        TecStruct = tecStruct;
        var Status = TecStruct.TecStatus;
        ResetTecTable(Status, isUsed);

        _data = (EditUIData)PBDatas.UIDatas.UI(SID.EditController);

        // Locked and not-yet-unlocked techs show level 1 whatever TecLV holds; every other status
        // uses the stored level.
        var newArmyLv = 1;
        if (Status != TechnologyStatus.LOCK && Status != TechnologyStatus.CAN_UNLOCK)
        {
            newArmyLv = tecStruct.TecLV;
        }

        var armyItem = new PlayerNewArmy(tecStruct.TecID, tecStruct.TecStep, newArmyLv);
        // An existing card under ArmyPoint is reused when SetData is called again, and one is only
        // created the first time, so repeated calls don't stack cards.
        var card = ArmyPoint.GetComponentInChildren<PlayerSmallCardV2>();
        if (card == null)
            card = (armyItem.AddSmallCardObj(ArmyPoint)).GetComponentInChildren<PlayerSmallCardV2>();
        else
            card.ResetUI(armyItem);

        //重新定義click event
        card.ResetClickEvent(OnClick);
    }

    private void ResetTecTable(TechnologyStatus status = TechnologyStatus.NORMAL, bool isUsed = false)
    {
        // All labels are hidden first so only the one matching the status stays visible; NORMAL
        // and other unlisted statuses leave none showing.
        TechnologyLabels.ForEach(e=>e.SetActive(false));
        switch (status)
        {
            //已鎖
            case TechnologyStatus.LOCK:
                TechnologyLabels[0].SetActive(true);
                break;
            //可解鎖
            case TechnologyStatus.CAN_UNLOCK:
                TechnologyLabels[1].SetActive(true);
                break;
            //可升級
            case TechnologyStatus.EHANCE:
                TechnologyLabels[2].SetActive(true);
                break;
            case TechnologyStatus.EVOLUTION:
            case TechnologyStatus.EVOLUTION_NOT_YET:
                TechnologyLabels[3].SetActive(true);
                // Only y changes: the evolve icon sits at 2 normally and drops to -30 when the
                // tech is in use.
                var locTecEvo = TecEvoIcon.transform.localPosition;
                locTecEvo.y = isUsed == false ? 2f : -30f;
                TecEvoIcon.transform.localPosition = locTecEvo;
                break;
        }
    }

    /// <summary>
    /// item被點選後的動作
    /// </summary>
    public void OnClick()
    {
        // Ignores clicks that arrive before SetData has fetched the edit data.
        if (_data == null)
            return;

        Common.Audio.PBAudio.Play(AudioID.Click2);
        //呼叫編輯頁面的事件
        _data.EditEvent.DispatchCallback(EditDataEvent.EditDataType.CLICK_ARMY_ITEM, new object[] { this.TecStruct });
    }
}
