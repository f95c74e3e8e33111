/*
 * Shows the rob countdown on the main menu. Init subscribes once to the rob UI data's step event;
 * if a battle timer exists, it attaches per-second and completion handlers and plays the in
 * animation, and otherwise the out animation. Each tick writes MM:SS text and fills the bar with
 * the remaining time over MaxBattleTime. OnDisable removes the subscription and the timer handlers
 * and rearms the one-time subscribe.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using HeavyDutyInspector;
using Engine.Net;
using Engine.Stage;
using Common.Settings;

public class MainRobCount : MonoBehaviour {

	[HeavyDutyInspector.Comment("倒數文字", CommentType.Info, 0)]
    public Text CountText;
	[HeavyDutyInspector.Comment("時間條", CommentType.Info, 0)]
    public Image TimeBar;
	[HeavyDutyInspector.Comment("前往掠奪按鈕", CommentType.Info, 0)]
    public GameObject GoRobBtn;

    private bool _status;
    private ITimer _timer;
    private float _maxBattleTime;
    /// <summary>
    /// True while no step callback is registered; Init clears it and clearData sets it again.
    /// </summary>
    private bool _initFalg = true;
    void OnEnable()
    {
    }

    /// <summary>
    /// 初始化倒數
    /// </summary>
    public void Init()
    {
        if (!NetManager.IsConnectToServer()) return;

        if (uiData == null)
            return;

        if (_initFalg)
        {
            _initFalg = false;
            uiData.RobEvent.AddCallback(RobDataType.ROB_STEP_UPDATE, stepUpdate);
        }

        initCount();
    }

    private void stepUpdate(params object[] obj)
    {
        // A true obj[0] restarts the countdown. A false one detaches the timer handlers and plays
        // the out animation.
        if (obj == null)
            return;

        bool status = Convert.ToBoolean(obj[0]);
        if (status)
        {
            initCount();
        }
        else
        {
            clearTimer(0);
            PlayMotion(false);
        }
            
    }

    /// <summary>
    /// 倒數初始化
    /// </summary>
    private void initCount()
    {
        if (uiData.RobBattleTimer != null)
        {
            // Attaches setTimer for each second and clearTimer on completion; the returned timer
            // is kept so those handlers can be removed later.
            _timer = uiData.RobBattleTimer.On1Second(setTimer).OnCompleted(clearTimer);
            PlayMotion(true);
        }
        else
        {
            PlayMotion(false);
        }
    }

    void OnDisable()
    {
        clearData();
    }

    private void clearData()
    {
        _initFalg = true;
        var data = uiData;
        if (data != null)
            data.RobEvent.RemoveCallback(RobDataType.ROB_STEP_UPDATE, stepUpdate);
        clearTimer();
    }

    /// <summary>
    /// 播放進退動畫
    /// </summary>
    /// <param name="status">true:進場播放時間 false:退場動畫</param>
    public void PlayMotion(bool status)
    {
        if (gameObject == null) return;
        Animator anima = gameObject.transform.GetComponent<Animator>();
        GoRobBtn.SetActive(status);
        if (status)
        {
            anima.Play("Main_ContingDown_in");
        }
        else
        {
            anima.Play("Main_ContingDown_out");
        }
    }
    /// <summary>
    /// 進場動畫結束
    /// </summary>
    public void MotionComplete()
    {
    }



    /// <summary>
    /// 設定倒數數字
    /// </summary>
    private void setTimer(float time)
    {
        int num = Convert.ToInt32(time);
        // Zero or negative times leave the text and the bar unchanged. For example, 90 remaining
        // against a MaxBattleTime of 600 fills the bar to 0.15.
        if (time > 0)
        {
            if (CountText != null)
            {
                CountText.text = num.ExFormatTimeMMSS();
            }
            if (TimeBar != null)
            {
                TimeBar.fillAmount = time / MaxBattleTime;
            }
        }
    }



    /// <summary>
    /// 獲得最大的掠奪倒數時間
    /// </summary>
    private float MaxBattleTime
    {
        get
        {
            // The setting value is multiplied by 60, so a value of 10 gives 600. A nonzero result
            // is cached; a zero result is read again on every call.
            if (_maxBattleTime == 0)
            {
                _maxBattleTime = PBSettingsV3.Fixed[2042].Value * 60f;
            }
            return _maxBattleTime;
        }
    }

    private void clearTimer(float time = 0)
    {
        // Only this component's handlers are detached; _timer keeps its reference.
        if (_timer != null)
        {
            _timer.RemoveEvent(setTimer);
            _timer.RemoveEvent(clearTimer);
        }
    }




    private Assets.Common.Scripts.Datas.UIData.RobUIData uiData
    {
        get 
        {
            // Null without a server connection, or when the RobController UI data is not
            // RobUIData.
            if (!NetManager.IsConnectToServer()) return null;
            return Common.Data.PBDatas.UIDatas.UI(SID.RobController) as Assets.Common.Scripts.Datas.UIData.RobUIData;
        }
    }

    public void OnClickGoRob()
    {
        // Opens the rob theme with MainMenuController as param[0], run as a single coroutine
        // started on this component.
        CoroutineV2.Single(MainMenuController.ShowTheme(SID.RobController, new object[] { SID.MainMenuController })).Start(this);
    }
}
