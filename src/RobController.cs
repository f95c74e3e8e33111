/*
 * Drives the rob screen. On wake it plays the battle music, then either builds the UI at once or,
 * when the UI data flags a post-battle refresh, first fetches step, weak/protect status and user
 * info in parallel. Building the UI subscribes to rob-point updates and starts a countdown that
 * redraws the rob-point text, bar and recovery timer. Static coroutines send the numbered
 * requests, write results into the shared RobUIData found through PBDatas.UIDatas, and dispatch
 * changes on its RobEvent. EndStage unsubscribes, clears the countdown and stops this stage's
 * coroutines.
 */
using Assets.Common.Scripts.Datas.UIData;
using Assets.Common.Scripts.Stage;
using Common;
using Common.Audio;
using Common.Data;
using Common.Settings;
using Dialogue;
using Engine.Net;
using Tip;
using UnityEngine;
using UnityEngine.UI;

public class RobController : BaseUIStage
{
    #region Attributes
    [HeavyDutyInspector.Comment("UI容器")]
    public GameObject UIPos;

    [HeavyDutyInspector.Comment("恢復倒數Icon")]
    public GameObject RobPointTimeIcon;

    [HeavyDutyInspector.Comment("恢復倒數文字欄位")]
    public Text RobPointTimeText;

    [HeavyDutyInspector.Comment("戰意文字欄位")]
    public Text RobPointText;

    [HeavyDutyInspector.Comment("戰意條")]
    public Image RobPointBar;

    [HeavyDutyInspector.Comment("戰意物件")]
    public GameObject RobPointObj;

    [HeavyDutyInspector.Comment("保護物件位置")]
    public GameObject ProtectPos;

    [HeavyDutyInspector.Comment("虛弱物件位置")]
    public GameObject WeakPos;

    [HeavyDutyInspector.Comment("戰意問號物件")]
    public GameObject RobPointExplainObj;

    /// <summary>
    /// Countdown owned by this stage; setRobPoint replaces it and clearRobPointTimer disposes it,
    /// so at most one runs at a time.
    /// </summary>
    private ITimer _robPointTimer;
    #endregion

    #region Overrides

    public override SID NowSID { get { return SID.RobController; } }

    /// <summary>
    /// Typed view of the inherited UIData; the cast throws if the stage holds data of another type.
    /// </summary>
    private RobUIData uiData { get { return (RobUIData)UIData; } }

    public override void AwakeStage()
    {
        // Hidden until setUI runs, so nothing is shown while the refresh requests are in flight.
        gameObject.SetActive(false);

        //修改為播放戰鬥BGM
        PBAudio.Play(AudioID.BG_Fight);

        // Set when the screen is re-entered after a fight, so server state must be reloaded before
        // drawing.
        if (uiData.AfterBattleUpdate.Tag)
        {
            CoroutineV2.Single(GetUpdateInfo()).Start(this);
        }
        else
        {
            setUI();
        }
    }

    private System.Collections.IEnumerator GetUpdateInfo()
    {
        // Waits for all three requests, which write into the same RobUIData; a failed request ends
        // its own coroutine, so setUI still runs.
        yield return CoroutineV2.Parallel(
            GetRobStep,
            GetRobWeakProtectInfo,
            GetRobUserInfo
        ).Start(this);
        // Cleared after the fetch so a later wake without a new battle skips the refresh.
        uiData.AfterBattleUpdate.Tag = false;
        setUI();
    }

    private void setUI()
    {
        // Unity's overloaded equality makes a destroyed object compare equal to null, so this
        // stops work if the stage died during the requests.
        if (gameObject == null)
        {
            return;
        }
        gameObject.SetActive(true);
        // Any later ROB_POINT_UPDATE, such as after paying for a target search, restarts the
        // countdown; EndStage removes this callback.
        uiData.RobEvent.AddCallback(RobDataType.ROB_POINT_UPDATE, setRobPoint);
        // Emptying the containers first keeps repeated setUI calls from stacking duplicate
        // children.
        UIPos.ExRemoveAllChildren();
        WeakPos.ExRemoveAllChildren();
        ProtectPos.ExRemoveAllChildren();

        RobMain.addObject(UIPos);
        RobWeakObj.addObject(WeakPos);
        RobProtectObj.addObject(ProtectPos);
        setRobPoint(null);

        DialogueManager.CheckAndShowDialogue(SID.RobController, MainControl.NowCanvas);
    }

    private void setRobPoint(params object[] param)
    {
        // Stops any previous countdown so an old timer cannot keep writing into the labels.
        clearRobPointTimer();
        // A positive duration means points are still recovering; each second the timer passes a
        // time value that updateRobPoint shows as HH:MM:SS.
        if(PBDatas.UserData.RobPointTotalDuration > 0)
        {
            _robPointTimer = TimerEx.Countdown(PBDatas.UserData.RobPointTotalDuration).
                On1Second(updateRobPoint).OnCompleted(clearRobPointTimer).Start();
        }
        else
        {
            // Nothing to recover, so draw once with 0, which hides the timer label and icon.
            updateRobPoint(0);
        }
    }

    /// <summary>
    /// The float parameter lets this serve as the timer's OnCompleted handler; its value is
    /// ignored.
    /// </summary>
    private void clearRobPointTimer(float obj = 0)
    {
        if (_robPointTimer != null)
        {
            // The tick handler is detached before Remove so no further label updates land after
            // the timer is discarded.
            _robPointTimer.RemoveEvent(updateRobPoint);
            _robPointTimer.Remove();
            _robPointTimer = null;
        }

        // Resets the label and icon too, so on completion the last shown time disappears.
        RobPointTimeText.text = string.Empty;
        RobPointTimeIcon.SetActive(false);
    }

    private void updateRobPoint(float obj)
    {
        // Convert.ToInt32 rounds to the nearest integer, so 59.6 gives 60 and 0.4 gives 0, which
        // hides the timer.
        int time = System.Convert.ToInt32(obj);
        if (time == 0)
        {
            RobPointTimeText.text = string.Empty;
            RobPointTimeIcon.SetActive(false);
        }
        else
        {
            RobPointTimeIcon.SetActive(true);
            RobPointTimeText.text = time.ExFormatTimeHHMMSS();
        }
        // The point count is rewritten on every tick, so changes to UserData.RobPoint show within
        // a second.
        RobPointText.text = PBSettingsV3.String[1753].Msg.ExCombineString(PBDatas.UserData.RobPoint.ToString());
        // Bar fraction is current over max, e.g. 3 of 5 points gives 0.6.
        RobPointBar.fillAmount = (float)PBDatas.UserData.RobPoint / (float)PBDatas.UserData.RobPointMax;
    }

    public void ShowRobPointTip()
    {
        // The cast to int comes before the integer division, so 90 becomes 1 whole minute.
        int minuteFunctionCycle = (int)PBSettingsV3.Fixed[2038].Value / 60;
        // The tip is placed 10 units above the rob-point object.
        TipManager.ShowTip(Tip.TipID.ItemTip
            , PBSettingsV3.String[1759].Msg.ExCombineString(
            minuteFunctionCycle.ToString(), PBSettingsV3.Fixed[2039].Value),
            new Vector3(RobPointObj.transform.position.x, RobPointObj.transform.position.y + 10, 0));
    }

    public void ShowRobPointExplainTip()
    {
        // Same placement as ShowRobPointTip, anchored to RobPointExplainObj.
        TipManager.ShowTip(Tip.TipID.ItemTip
            , PBSettingsV3.String[1769].Msg,
            new Vector3(RobPointExplainObj.transform.position.x, RobPointExplainObj.transform.position.y + 10, 0));
    }

    //Rid 151 掠奪狀態
    public static System.Collections.IEnumerator GetRobStep()
    {
        DebugEx.Log("SendRID151 : 掠奪狀態");

        RID151Request req = new RID151Request();
        yield return NetManager.Send(req);
        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                Json data = req.Result;
                // Marked as an array so it can be indexed: index 0 holds the step, 1 the value for
                // SetRobTimer and 2 the string used for long-polling registration.
                data.IsArray = true;

                RobUIData uiData = (RobUIData)PBDatas.UIDatas.UI(SID.RobController);

                // Long polling is registered only once; later calls skip it.
                if (!uiData.IsLpRegister)
                {
                    uiData.RegisterLongPolling((string)data[2]);
                }

                // The old step is kept before overwriting so the transition checks below can
                // compare.
                RobStep oldStep = uiData.Step;
                RobStep newStep = (RobStep)data[0].IntValue;

                uiData.Step = (RobStep)data[0].IntValue;
                uiData.SetRobTimer((int)data[1]);

                // LOCK to NORMAL drops the target and dispatches ROB_STEP_UPDATE with false.
                if (oldStep == RobStep.LOCK && newStep == RobStep.NORMAL)
                {
                    uiData.RobTarget.ClearData();
                    uiData.RobEvent.DispatchCallback(RobDataType.ROB_STEP_UPDATE, false);
                }
                // FIGHTING to NORMAL drops the target and reports BATTLE_COUNT_OVER on the user
                // event.
                if (oldStep == RobStep.FIGHTING && newStep == RobStep.NORMAL)
                {
                    uiData.RobTarget.ClearData();
                    PBDatas.UserData.UserEvent.DispatchCallback(UpdateUserData.Event.UpdateUserDataType.BATTLE_COUNT_OVER);
                }
                yield break;
            }
            else
            {
                // A non-zero status shows the generic message; when IsResultCorrect fails, this
                // coroutine shows nothing itself.
                int error = 16004;
                CommonMessage.createOkUI(PBSettingsV3.String[error].Msg);
                yield break;
            }
        }
        yield break;
    }

    //Rid 152 掠奪虛弱保護狀態
    public static System.Collections.IEnumerator GetRobWeakProtectInfo()
    {
        DebugEx.Log("SendRID152 : 掠奪虛弱保護狀態");

        RID152Request req = new RID152Request();
        yield return NetManager.Send(req);
        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                Json data = req.Result;

                RobUIData uiData = (RobUIData)PBDatas.UIDatas.UI(SID.RobController);
                // OnClickFind later reads weak and protect state from RobStatus.
                uiData.RobStatus.SetData(data);

                yield break;
            }
            else
            {
                int error = 16004;
                CommonMessage.createOkUI(PBSettingsV3.String[error].Msg);
                yield break;
            }
        }
        yield break;
    }

    //Rid 153 掠奪狀個人資訊
    public static System.Collections.IEnumerator GetRobUserInfo()
    {
        DebugEx.Log("SendRID153 : 掠奪狀個人資訊");

        RID153Request req = new RID153Request();
        yield return NetManager.Send(req);
        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                Json data = req.Result;

                RobUIData uiData = (RobUIData)PBDatas.UIDatas.UI(SID.RobController);
                // GetRobBattleTarget writes the same RobTarget, so the later request wins.
                uiData.RobTarget.SetData(data);

                yield break;
            }
            else
            {
                int error = 16004;
                CommonMessage.createOkUI(PBSettingsV3.String[error].Msg);
                yield break;
            }
        }
        yield break;
    }

    //Rid 154 掠奪尋找對手
    private static System.Action AfterMatch { get; set; }

    /// <summary>
    /// An empty id means a random target and any other id a matched one; protect resets local
    /// protect state on success.
    /// </summary>
    public static System.Collections.IEnumerator GetRobBattleTarget(string id = "", System.Action after = null, bool protect = false)
    {
        DebugEx.Log("SendRID154 : 掠奪尋找對手");

        RID154Request req = new RID154Request(id, protect);
        yield return NetManager.Send(req);
        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                // On success the configured search cost is deducted locally, and ROB_POINT_UPDATE
                // makes an open screen restart its countdown.
                PBDatas.UserData.Money -= (int)PBSettingsV3.Fixed[2003].Value;
                ThisUIData.RobEvent.DispatchCallback(RobDataType.ROB_POINT_UPDATE);
                RobUIData uidata = (RobUIData)PBDatas.UIDatas.UI(SID.RobController);

                // Compared with string.Empty, so a null id counts as MATCH_TARGET.
                RobBattleTyp type = id == string.Empty ? RobBattleTyp.RANDOM_TARGET : RobBattleTyp.MATCH_TARGET;
                uidata.RobType = type;

                uidata.RobTarget.SetData(req.Result);

                if (protect == true)
                {
                    ThisUIData.RobStatus.ResetProtect();
                    ThisUIData.RobEvent.DispatchCallback(RobDataType.ROB_STATUS_UPDATE);
                }

                // after runs only on success, once the target and status are stored.
                if (after != null)
                    after();
                yield break;
            }
            else
            {
                int error = 16004;
                // Status codes pick a message index; unlisted codes keep 16004.
                switch (req.Status)
                {
                    case 11:
                        error = 1758;
                        break;
                    case 12:
                        error = 1756;
                        break;
                    case 13:
                    case 14:
                    case 15:
                    case 16:
                    case 17:
                        // Linear mapping, e.g. 13 gives 1774 and 17 gives 1778.
                        error = 1761 + req.Status;
                        break;
                    case 18:
                    case  19:
                        // 18 gives 1788 and 19 gives 1789; these also re-fetch weak/protect status
                        // in a separate coroutine that is not awaited.
                        error = 1770 + req.Status;
                        CoroutineV2.Single(GetRobWeakProtectInfo()).Start();
                        break;
                }
                CommonMessage.createOkUI(PBSettingsV3.String[error].Msg);
                yield break;
            }
        }
        yield break;
    }

    //Rid 155 掠奪戰報狀態
    public static System.Collections.IEnumerator GetRobRpStatus()
    {
        DebugEx.Log("SendRID155 : 掠奪戰報狀態");
        RID155Request req = new RID155Request();
        yield return NetManager.Send(req);
        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                Json data = req.Result;

                RobUIData uiData = (RobUIData)PBDatas.UIDatas.UI(SID.RobController);
                // The result is an integer flag: 0 means no new report, any other value means one
                // exists.
                uiData.HasNewReport = System.Convert.ToBoolean((int)data);

                //2019/3/12 修改為,如果有詢問到有戰報則需提示
                if (uiData.HasNewReport)
                {
                    // Only sets the main-screen indicator; it is not cleared here when the flag is
                    // false.
                    PBDatas.UpdateData.SetMainReportByUpdate(ReportInfoType.Fight, true);
                }

                // Dispatched whether or not a report exists so listeners can redraw.
                uiData.RobEvent.DispatchCallback(RobDataType.ROB_RP_STATUS_UPDATE);

                yield break;
            }
            else
            {
                int error = 16004;
                CommonMessage.createOkUI(PBSettingsV3.String[error].Msg);
                yield break;
            }
        }
        yield break;
    }

    //Rid 156 戰報資訊
    public static System.Collections.IEnumerator GetRobReportInfo(System.Collections.Generic.List<string> lists = null)
    {
        DebugEx.Log("SendRID156 : 戰報資訊");

        RID156Request req = new RID156Request(lists);

        yield return NetManager.Send(req);
        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                Json data = req.Result;
                RobUIData uidata = (RobUIData)PBDatas.UIDatas.UI(SID.RobController);
                // Fetching reports clears the flag set by GetRobRpStatus.
                uidata.HasNewReport = false;

                // A null list replaces the report data through SetData; a supplied list goes
                // through SetNewData.
                if (lists == null)
                {
                    uidata.ReportInfo.SetData(data);
                }
                else
                {
                    uidata.ReportInfo.SetNewData(data);
                }

                yield break;
            }
            else
            {
                // This request uses its own message index instead of 16004.
                int error = 1786;
                CommonMessage.createOkUI(PBSettingsV3.String[error].Msg);
                yield break;
            }
        }
        yield break;
    }
    #endregion
    #region UIButtonEvent

    public static void OnClickFind(string aid = "", System.Action callBack = null)
    {
        CrossUIData CrUIData = (CrossUIData)PBDatas.UIDatas.UI(SID.CrossController);

        // Searching is refused outright while WeakStatus is STRONG, before the permission check.
        if (((RobUIData)ThisUIData).RobStatus.WeakStatus == RobWeakStatus.STRONG)
        {
            CommonMessage.createOkUI(PBSettingsV3.String[1779].Msg);
            return;
        }
            
        if (BattleReadyController.CheckBattlePermission(SID.RobController))
        {

            if (((RobUIData)ThisUIData).RobStatus.ProtectStatus)
            {
                // Under protection the player must confirm, and the search then passes protect
                // true.
                CommonMessage.createYesNoUI(PBSettingsV3.String[1771].Msg, (x) =>
                {
                    GoFind(aid, callBack, true);
                });
            }
            else
            {
                GoFind(aid, callBack);
            }
        }
    }

    private static void GoFind(string aid = "", System.Action callBack = null, bool protect = false)
    {
        ((RobUIData)ThisUIData).AfterFindTargetAction = callBack;
        // The caller's callback is stored on RobUIData so AfterFindTarget can run it after the
        // step refresh; afterFind is the success hook.
        CoroutineV2.Single(GetRobBattleTarget(aid, afterFind, protect)).Start();
    }

    private static void afterFind()
    {
        CoroutineV2.StartCoroutine(AfterFindTarget());
    }

    public static RobUIData ThisUIData
    {
        get
        {
            // Looks up the shared UI data on each access, so static members work without a stage
            // instance.
            return (RobUIData)PBDatas.UIDatas.UI(SID.RobController);
        }
    }

    private static System.Collections.IEnumerator AfterFindTarget()
    {
        // The step is refreshed first so the callback sees the post-search step.
        yield return CoroutineV2.StartCoroutine(GetRobStep());
        if (ThisUIData.AfterFindTargetAction != null)
        {
            ThisUIData.AfterFindTargetAction();
            // Cleared after running so a later search without a callback does not repeat it.
            ThisUIData.AfterFindTargetAction = null;
        }
    }

    public override System.Collections.IEnumerator ShowStage(SID fromSid, object[] param)
    {
        // Nothing to do here; setUI shows the stage.
        yield break;
    }

    public override void EndStage()
    {
        // Mirrors the subscription in setUI so later dispatches do not redraw this stage.
        uiData.RobEvent.RemoveCallback(RobDataType.ROB_POINT_UPDATE, setRobPoint);
        clearRobPointTimer();

        // Stops coroutines started with this stage as owner, such as the post-battle refresh.
        CoroutineV2.StopCoroutinesBy(this);
    }
    #endregion
}
