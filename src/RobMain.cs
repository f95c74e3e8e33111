/*
 * Builds and runs the main rob page. It loads its prefab under a parent and shows the current rob
 * target from the shared RobUIData: name, rob amount, total ability and defense team. It also
 * switches button sets by the current RobStep. Data changes reach the page through RobUIData and
 * user-data callbacks that are added in init and removed in OnDisable, and most of them end in
 * updateMainUI, which redraws the whole page. Lock and give-up send a request and then refresh the
 * step in a serial coroutine. The report button swaps this page for RobReportUI under the same
 * parent, and that view rebuilds this page when it returns. A mask overlay stays up while the
 * defense team's show-up animation or the lock clock plays.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;
using Assets.Common.Scripts.Datas.UIData;
using Engine.Net;
using HeavyDutyInspector;
using System.Collections;
using Common.Settings;
using Common.Data;
using GuideBook;

public class RobMain : MonoBehaviour
{
    //------------------------------------------------------------------------------
    private GameObject _pos;
    /// <summary>
    /// Defense team object built by showTarget; ShowHero and setHeroPosActivity read its
    /// TeamDefense heroes.
    /// </summary>
    private GameObject _defenseObj;
    private GameObject _SearchObj;
    /// <summary>
    /// Overlay instance made by setMotionMask(true), kept so setMotionMask(false) can destroy it.
    /// </summary>
    private GameObject _motionMask;
    //------------------------------------------------------------------------------
    #region / Inspector
    [Comment("沒有對手問號顯示", CommentType.Info)]
    public GameObject NoTargetHint;
    [Comment("防禦陣容位置", CommentType.Info)]
    public GameObject DefensePos;
    [Comment("對手名字", CommentType.Info)]
    public Text TargetNameTxt;
    [Comment("掠奪量", CommentType.Info)]
    public Text RobNumTxt;
    [Comment("總戰力", CommentType.Info)]
    public Text TotalAbilityTxt;
    [Comment("掠奪按鈕", CommentType.Info)]
    public ButtonEx2 RobBtn;
    [Comment("掠奪一次金額", CommentType.Info)]
    public Text RobNumText;
    [Comment("掠奪外層金額", CommentType.Info)]
    public Text RobNumText2;
    [Comment("掠奪Tip Obj", CommentType.Info)]
    public GameObject RobNumTipObj;
    [Comment("動態MASK", CommentType.Info)]
    public GameObject MotionObj;
    [Comment("找到對手動態", CommentType.Info)]
    public GameObject GetTargetMotion;
    [Comment("新戰報", CommentType.Info)]
    public GameObject NewRpHint;
    [Comment("戰報按鈕", CommentType.Info)]
    public ButtonEx2 RpBtn;
    [Comment("掠奪主頁背景", CommentType.Info)]
    public RawImage NoTargetBg;
    [Comment("對應按鈕", CommentType.Info)]
    public GameObject[] StatusBtnObjs;
    [Comment("(更換/反殺)按鈕", CommentType.Info)]
    public GameObject[] TypeBtnObjs;
    #endregion

    #region / stat i mremmoc
    /// <summary>
    /// Loads the prefab, adds it under parent and calls init with that same parent, which is kept
    /// so the report view can be opened in the same place.
    /// </summary>
    public static GameObject addObject(GameObject parent)
    {
        GameObject go = Resources.Load("Rob/Prefab/RobMain", typeof(GameObject)) as GameObject;
        GameObject obj = parent.ExAddChild(go);
        obj.transform.GetComponent<RobMain>().init(parent);
        return obj;
    }
    #endregion

    #region / init
    private void init(GameObject parent)
    {
        // The background and title are set before the connection check, so when offline the page
        // shows only these.
        NoTargetBg.ExSetTexture("images/Rob/Rob01.jpg");
        DefensePos.ExRemoveAllChildren();

        _pos = parent;

        var point = new GuideBookPointerData(MainPageType.FIGHT, SubPageType.Rob, 1);
        GuideOperatePanel.ChcekCreateOperate(MainControl.NowCanvas, SubPageType.Rob);
        UITitle.CreateTitle(gameObject, PBSettingsV3.String[1751].Msg, OnReturn, point);

        if (!NetManager.IsConnectToServer())
            return;

        setMotionMask(false);

        updateMainUI();
        // Each callback added here is removed in OnDisable, under the same connection check.
        PBDatas.UserData.UserEvent.AddCallback(UpdateUserData.Event.UpdateUserDataType.BATTLE_COUNT_OVER, battleCountOver);
        ThisUIData.RobEvent.AddCallback(RobDataType.ROB_RP_STATUS_UPDATE, updateRpStatus);
        ThisUIData.RobEvent.AddCallback(RobDataType.ROB_STEP_UPDATE, updateMainUI);

        // Fetches the report list at start so the report button is enabled only when there are
        // reports.
        CoroutineV2.Single(GetRpListRequest()).Start(this);
    }

    IEnumerator GetRpListRequest()
    {
        yield return CoroutineV2.Single(RobController.GetRobReportInfo(ThisUIData.ReportIdList)).Start(this);
        SetRpBtnStatus();
    }

    void SetRpBtnStatus()
    {
        // The button is interactable only when at least one report is loaded; an empty list
        // disables it.
        var status = (ThisUIData.ReportInfo.ReportLists.Count > 0) ? true : false;
        RpBtn.interactable = status;
    }

    void battleCountOver(params object[] obj)
    {
        // GiveUp is set by a successful give-up in SetTargetStatus, so the battle-count-over
        // message is skipped once for that case and the flag is reset here.
        if (ThisUIData.GiveUp == false)
            CommonMessage.createOkUI(PBSettingsV3.String[1772].Msg);
        else
            ThisUIData.GiveUp = false;
        ThisUIData.RobTarget.ClearData();
        updateMainUI();
    }

    void setMotionMask(bool status)
    {
        if (status)
        {
            _motionMask = MainControl.NowCanvas.ExAddChild(MotionObj);
        }
        else
        {
            if (_motionMask != null)
                Destroy(_motionMask);
        }
    }

    IEnumerator GetAndUpdateRobUserInfo()
    {
        yield return CoroutineV2.Single(RobController.GetRobUserInfo()).Start(this);
        updateMainUI();
    }

    #endregion

    #region / set ui by step
    /// <summary>
    /// Passes MotonFlag to InitUI and then clears it, so the show-up animation plays on only one
    /// redraw after the flag is raised, for example by a revenge chosen in a report row.
    /// </summary>
    private void updateMainUI(params object[] obj)
    {
        InitUI(RobController.ThisUIData.MotonFlag);
        if (RobController.ThisUIData.MotonFlag == true)
            RobController.ThisUIData.MotonFlag = false;
    }

    void InitUI(bool status)
    {
        updateRpStatus();
        showTarget(status);
        updateBtnAndText();
    }

    void updateRpStatus(params object[] obj)
    {
        NewRpHint.SetActive(ThisUIData.HasNewReport);
        SetRpBtnStatus();
    }

    void updateBtnAndText()
    {
        // All step buttons are hidden first, and in NORMAL step none is shown again.
        StatusBtnObjs.ForEach(x => x.SetActive(false));
        if (ThisUIData.Step != RobStep.NORMAL)
        {
            // The step's integer value minus 2 picks the button, so a step whose value is 2 shows
            // element 0.
            StatusBtnObjs[((int)ThisUIData.Step) - 2].SetActive(true);
            if (ThisUIData.Step == RobStep.LOCK)
            {
                TypeBtnObjs.ForEach(x => x.SetActive(false));
                // In LOCK step only one type button shows: index 1 for a revenge target, index 0
                // otherwise.
                var index = ThisUIData.RobTarget.IsRvenge ? 1 : 0;
                TypeBtnObjs[index].SetActive(true);
            }
        }

        // Both amount labels show the configured fixed value, cast to int.
        int value = (int)(PBSettingsV3.Fixed[2003].Value);
        IResourceItem item = Common.Resource.PBResource.GetResoureItemFromPackage(ResourceItemType.MONEY, value);        
        RobNumText2.text = value.ToString();
        RobNumText.text = value.ToString();
    }

    void showTarget(bool status)
    {
        TargetNameTxt.text = ThisUIData.RobTarget.Name;
        RobNumTxt.text = ThisUIData.RobTarget.RobNum.ToString();
        TotalAbilityTxt.text = ThisUIData.RobTarget.TotalAbility.ToString();
        // The old defense team is cleared on every redraw, and nothing new is added when there is
        // no target.
        DefensePos.ExRemoveAllChildren();

        NoTargetHint.SetActive(!ThisUIData.RobTarget.HasTarget);

        if (ThisUIData.RobTarget.HasTarget)
        {
            if (status)
            {
                setMotionMask(true);
                // In animated mode the team is preloaded with afterSetDefense as its callback, and
                // hero positions stay hidden until ShowHero turns them back on.
                _defenseObj = TeamDefense.PreLoadAddObject(DefensePos, ThisUIData.RobTarget.DefenseLists,false, afterSetDefense);
                setHeroPosActivity(false);
            }
            else
                _defenseObj = TeamDefense.addObject(DefensePos, ThisUIData.RobTarget.DefenseLists,false);
        }
    }

    private void setHeroPosActivity(bool status)
    {
        var heroObjs = _defenseObj.transform.GetComponent<TeamDefense>().HeroObj;
        foreach (var hero in heroObjs)
        {
            hero.Position.SetActive(status);            
        }
    }

    private void afterSetDefense()
    {        
        // Runs as a single coroutine on this component, so OnDisable stops it.
        CoroutineV2.Single(ShowHero()).Start(this);        
    }
    #endregion

    #region / set ui
    private IEnumerator ShowHero()
    {
        setHeroPosActivity(true);
        // After the show-up effect has been added, it is removed after 0.7 s, and the mask is
        // dropped 0.4 s after that, so the mask comes down about 1.1 s after the heroes appear.
        var obj = gameObject.ExAddChild(GetTargetMotion);
        foreach (var item in _defenseObj.GetComponent<TeamDefense>().HeroObj)
        {
            item.GetComponent<Animator>().Play("Rob_TeamDefensePf_ShowUp");
        }
        yield return new WaitForSeconds(0.7f);
        Destroy(obj);

        yield return new WaitForSeconds(0.4f);
        setMotionMask(false);
    }

    #endregion

    #region / botton
    public void OnClickRob()
    {
        BattleSelectData data = BattleSelectData.PVPRob();
        // The battle setup takes its update flag from the UI data and calls afterClickBattle on
        // click, which resets the page to its NORMAL step with no target.
        data.UpdateFlag = ThisUIData.AfterBattleUpdate;
        data.ClickAction = afterClickBattle;
        BattleReadyController.OpenBattleReadyUI(SID.RobController, data, BattleReadyUIType.Friend);
    }

    public void afterClickBattle()
    {
        ThisUIData.Step = RobStep.NORMAL;
        // Passes -1 as the timer value when leaving for battle.
        ThisUIData.SetRobBattleTimer(-1f);
        ThisUIData.RobTarget.ClearData();
    }


    public void OnLock()
    {
        // Runs the lock request and then fetches the step in order, so the step is read only after
        // the lock result is known.
        CoroutineV2.Serial(SetTargetStatus(RobTargetStatus.LOCK), RobController.GetRobStep()).Start(this);
    }

    public void OnGiveUp()
    {
        // The confirmation text depends on whether the current rob type is a revenge.
        var text = (ThisUIData.RobType != RobBattleTyp.REVENGE) ? PBSettingsV3.String[1793].Msg : PBSettingsV3.String[1794].Msg;
        CommonMessage.createYesNoUI(text, x => YesToGiveUp());
    }

    public void YesToGiveUp()
    {
        CoroutineV2.Serial(SetTargetStatus(RobTargetStatus.GIVEUP), RobController.GetRobStep()).Start(this);
    }

    public void OnClickFind()
    {
        // Shows a fixed message instead of starting a search.
        CommonMessage.createOkUI("新版戰鬥尚未串PVP,掠奪戰鬥暫不開放");
    }

    private void GoOnClickFind(params object[] obj)
    {
        RobController.OnClickFind(string.Empty,AfterFindAction);
    }

    private void AfterFindAction()
    {
        InitUI(true);
    }
    #endregion

    void OnDisable()
    {
        // Stops this component's coroutines before anything else, including ShowHero and
        // ShowTimeClock, which use the mask.
        CoroutineV2.StopCoroutinesBy(this, true);

        if (!NetManager.IsConnectToServer())
            return;
        PBDatas.UserData.UserEvent.RemoveCallback(UpdateUserData.Event.UpdateUserDataType.BATTLE_COUNT_OVER, battleCountOver);
        ThisUIData.RobEvent.RemoveCallback(RobDataType.ROB_RP_STATUS_UPDATE, updateRpStatus);
        ThisUIData.RobEvent.RemoveCallback(RobDataType.ROB_STEP_UPDATE, updateMainUI);
    }
    #region / functions
    /// <summary>
    /// Fetched again from the shared UI data store on each access instead of being cached.
    /// </summary>
    private RobUIData ThisUIData { get { return (PBDatas.UIDatas.UI(SID.RobController) as RobUIData); } }

    public void ShowRobNumTip()
    {
        var list = ThisUIData.RobTarget.RobNumInfo;
        // Fills string 1764 with the five RobNumInfo entries keyed "1" to "5".
        var str1 = PBSettingsV3.String[1764].Msg.ExCombineString(list["1"], list["2"], list["3"], list["4"], list["5"]);

        TipManager.ShowTip
        (
           Tip.TipID.ItemTip,
           str1,
           new Vector3(RobNumTipObj.transform.position.x, RobNumTipObj.transform.position.y + 20, 0)
        );
    }

    #endregion
    #region / properity

    public void OnOpenReport()
    {
        // Destroys this page before adding the report view under the same parent; the report
        // view's OnReturn builds a new RobMain there.
        Destroy(this.gameObject);
        RobReportUI.addObject(_pos);
    }

    public System.Action OnReturn
    {
        get
        {
            return () => // When mouse click the "Return Button"
            {
                CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.MainController));
            };
        }
    }

    public IEnumerator SetTargetStatus(RobTargetStatus status)
    {
        DebugEx.Log("SendRID158 : 鎖定/放棄對手");

        // Sends the lock or give-up request; nothing happens if the result does not check out.
        RID158Request req = new RID158Request(status);
        yield return NetManager.Send(req);
        if (req.IsResultCorrect())
        {
            if (req.Status == (int)RESULT.SUCCEED)
            {
                if (status == RobTargetStatus.LOCK)
                {
                    // A successful lock resets the lock timer and plays the clock effect, and a
                    // successful give-up sets GiveUp for battleCountOver.
                    ThisUIData.resetLockTimer();
                    CoroutineV2.Single(ShowTimeClock()).Start(this);                    
                }
                else
                    ThisUIData.GiveUp = true;

                // For a revenge target, each report whose ID matches RevengeId is marked KILLED,
                // so its row disables the revenge button.
                if (ThisUIData.RobTarget.IsRvenge)
                {
                    foreach (var item in ThisUIData.ReportInfo.ReportLists)
                    {
                        if (item.ReportID == ThisUIData.RobTarget.RevengeId)
                        {
                            item.KillStatus = RobKillStatus.KILLED;
                        }
                    }
                }
            }
            else
            {
                // Failure statuses map to message IDs: LOCK_FAIL gives 1791, MOREMAXTIME gives
                // 1774, FIND_BROCKEN gives 1792, and any other status falls back to 16004.
                int error = 16004;
                switch (req.Status)
                {
                    case (int)RobTargetResult.LOCK_FAIL:
                        error = 1791;
                        break;
                    case (int)RobTargetResult.MOREMAXTIME:
                        error = 1774;
                        break;
                    case (int)RobTargetResult.FIND_BROCKEN:
                        error = 1792;
                        break;
                }
                CommonMessage.createOkUI(PBSettingsV3.String[error].Msg);
            }
        }
    }

    private IEnumerator ShowTimeClock()
    {
        setMotionMask(true);
        CrossReciprocal.addObject(PBSettingsV3.String[1770].Msg);
        // The mask covers the clock effect for 1.5 s.
        yield return new WaitForSeconds(1.5f);

        setMotionMask(false);
    }
    #endregion
}
