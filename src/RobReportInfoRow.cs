/*
 * Fills one row of the report list from a RobReportData: level, name, defense ability, hero card,
 * win or loss icon and new marker. When a revenge window remains, it also runs a one-second
 * countdown. Revenge asks RobController to find that report's user and then calls the return
 * action passed in by RobReportUI, with MotonFlag raised so the rebuilt main page plays its
 * show-up animation. The info button replaces the parent's children with the report detail view.
 */
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;
using Common.Settings;
using Common.Data;
using Common.Players;

public class RobReportInfoRow : MonoBehaviour
{
    #region / inspector 
    [Comment("等級", CommentType.Info)]
    public Text LevelTxt;
    [Comment("名字", CommentType.Info)]
    public Text NameTxt;
    [Comment("英雄圖片", CommentType.Info)]
    public RawImage RewardImg;
    [Comment("勝負ICON", CommentType.Info)]
    public GameObject[] ResultObj;
    [Comment("新戰報", CommentType.Info)]
    public GameObject NewObj;
    [Comment("防禦戰力", CommentType.Info)]
    public Text DefAbilityTxt;
    [Comment("反殺時間倒數", CommentType.Info)]
    public Text TimeTxt;
    [Comment("反殺時間結止", CommentType.Info)]
    public Text TimeEndTxt;
    [Comment("反殺按鈕", CommentType.Info)]
    public ButtonEx2 KillBtn;
    #endregion

    #region / params

    private GameObject _pos;
    private string _id;
    private ITimer _timer;
    private System.Action _onReturn;
    private int _index;
    private RobReportData _data;

    #endregion

    #region / init
    public void SetReport(int index,GameObject parent, RobReportData data, System.Action onReturn)
    {
        _index = index;
        _data = data;
        _pos = parent;
        _onReturn = onReturn;
        _id = data.ReportID;
        LevelTxt.text = PBSettingsV3.Cross.String[31].Msg.ExCombineString(data.Level.ToString());
        NameTxt.text = data.UserName.ToString();
        DefAbilityTxt.text = PBSettingsV3.String[1784].Msg.ExCombineString(data.DefAbility.ToString());

        PlayerBase hero = new PlayerBase(data.HeroID);
        hero.AddCardImage(PlayerImageSize.Small, RewardImg);

        ResultObj.ForEach(x => x.SetActive(false));
        // Converts the bool to 0 or 1, so a loss shows ResultObj[0] and a win ResultObj[1].
        ResultObj[System.Convert.ToInt16(data.BattleResult)].SetActive(true);
        NewObj.SetActive(data.ReportStatus);

        // Any timer left over from a previous use of this row is removed before a new one can
        // start.
        clearTimerEvent();
        // Remaining seconds until the revenge deadline; zero or less means the window has closed.
        var diffTime = data.KillTimeStamp.CeilDiff();        

        hideAllText();

        // Revenge is disabled when the window has passed (a countdown of 0 would never end), the
        // report is already KILLED, or the status value is 0.
        if (diffTime <= 0 || data.KillStatus == RobKillStatus.KILLED || (int)data.KillStatus == 0)
        {            
            KillBtn.interactable = false;            
        }
        else
        {
            KillBtn.interactable = true;
            TimeTxt.transform.gameObject.SetActive(true);
            // Counts down the remaining time, updates the text each second and ends in
            // countComplete.
            _timer = TimerEx.Countdown(diffTime).On1Second(updateTime).OnCompleted(countComplete).Start();
        }

        int text = 0;
        // Only NO and KILLED have a status text; other statuses leave it empty.
        switch (data.KillStatus)
        {
            case RobKillStatus.NO :
                text = 1781;                
                break;
            case RobKillStatus.KILLED:
                text = 1785;
                break;
        }

        // A past deadline shows the time-over text, while exactly zero falls to the status text
        // branch.
        if (diffTime < 0)
        {            
            TimeEndTxt.transform.gameObject.SetActive(true);
            TimeEndTxt.text = getTimeOverStr;
        }
        else
        {
            TimeEndTxt.transform.gameObject.SetActive(true);
            TimeEndTxt.text = (text == 0) ? string.Empty : PBSettingsV3.String[text].Msg;
        }        
    }

    private void countComplete(float obj)
    {        
        // When the countdown ends it disables revenge and shows the time-over text, as a past
        // deadline does in SetReport.
        KillBtn.interactable = false;
        clearTimerEvent();
        hideAllText();
        TimeEndTxt.transform.gameObject.SetActive(true);
        TimeEndTxt.text =  getTimeOverStr;
    }

    private void hideAllText()
    {
        TimeTxt.transform.gameObject.SetActive(false);
        TimeEndTxt.transform.gameObject.SetActive(false);
    }

    string getTimeOverStr
    {
        get
        {
            // Combines string 1787 with string 1780.
            return PBSettingsV3.String[1787].Msg.ExCombineString(PBSettingsV3.String[1780].Msg);
        }
    }

    private void updateTime(float obj)
    {        
        int time = System.Convert.ToInt32(obj);        
        // Up to one hour uses string 1783 and above it 1782: 3600 s gives 1783 and 3601 s gives
        // 1782.
        int text = (time <= 60 * 60) ? 1783 : 1782;
        TimeTxt.text = PBSettingsV3.String[text].Msg.ExCombineString(time.ExFormatTimeHHMMSS());
    }

    #endregion

    #region / buttons
    public void OnClickKill()
    {
        // Searches with this report's ID instead of the empty ID RobMain passes.
        RobController.OnClickFind(_id, AfterFindAction);
    }

    private void AfterFindAction()
    {
        RobController.ThisUIData.MotonFlag = true;
        _onReturn();
    }

    private void clearTimerEvent()
    {
        if (_timer != null)
        {
            _timer.RemoveEvent(updateTime);
            _timer.RemoveEvent(countComplete);
            // Removes the timer as well as its handlers and clears the reference, so a second call
            // does nothing.
            _timer.Remove();
            _timer = null;
        }
    }

    public void OnClickInfo()
    {
        // Clears every child of the parent, including the report list, before adding the detail
        // view with this row's ID and index.
        _pos.ExRemoveAllChildren();        
        RobRpAkUI.addObject(_pos , _id,_index);
    }
    #endregion

    void OnDisable()
    {
        CoroutineV2.StopCoroutinesBy(this, true);
        clearTimerEvent();
    }
}
