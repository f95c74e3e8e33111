/*
 * Shows a countdown with text and a fill bar while the cross controller's UI data is in the
 * fighting step with a positive CrossCount. Init decides whether to show it. PlayMotion fills the
 * values and plays the in or out animation, storing the wanted visibility in _status.
 * MotionComplete applies that visibility, then starts or stops a one-second timer. The timer
 * refreshes the display until CrossCount reaches zero, then hides the object.
 */
using UnityEngine;
using UnityEngine.UI;
using Engine.Net;
using System;
using HeavyDutyInspector;
using System.Linq;
using Assets.Common.Scripts.Datas.UIData;

public class MainCrossCount : MonoBehaviour
{
    [Comment("倒數文字", CommentType.Info)]
    public Text CountText;

    [Comment("時間條", CommentType.Info)]
    public Image TimeBar;

    private bool _status;

    private float _maxBattleTime;

    private void OnEnable()
    {

    }

    public void Init()
    {
        // Without a server connection or UI data, the object's active state is left unchanged.
        if (!NetManager.IsConnectToServer())
            return;

        if (uiData == null)
        {
            return;
        }
        if (uiData.Step == CrossStep.FIGHTING && uiData.CrossCount > 0)//如果在戰鬥裡 有冷卻時間
        {
            SetUI(true);
            PlayMotion(true);
        }
        else
        {
            SetUI(false);
        }
    }

    private void OnDisable()
    {
        ClearTimer();
    }

    public void PlayMotion(bool status)
    {
        if (gameObject == null)
            return;

        // The object is activated even for the out animation so the animation can play.
        // MotionComplete hides it afterwards when _status is false.
        SetUI(true);
        CountText.text = uiData.CrossCount.ExFormatTimeMMSS();
        // For example, a MaxBattleTime of 600 and a CrossCount of 300 give a fill of 0.5.
        TimeBar.fillAmount = uiData.CrossCount / MaxBattleTime;
        Animator animator = gameObject.transform.GetComponent<Animator>();

        _status = status;

        if (status)
            animator.Play("Main_ContingDown_in");//PlayInAnimation
        else
            animator.Play("Main_ContingDown_out");//PlayOutAnimation
    }

    public void SetUI(bool status)
    {
        gameObject.SetActive(status);
    }

    /// <summary>
    /// Uses the status saved by the last PlayMotion call, so PlayMotion must run first to pick the
    /// final state.
    /// </summary>
    public void MotionComplete()
    {
        gameObject.SetActive(_status);
        SetTimer();
    }

    private void SetTimer()
    {
        if (_status)
        {
            // Any existing timer for this object is removed first, so repeated calls never stack
            // several timers.
            TimerEx.RemoveTimer(this);
            TimerEx.OnTimer(this, 1f, (x) =>
            {
                if (uiData.CrossCount > 0)
                {
                    if (CountText != null)
                        CountText.text = uiData.CrossCount.ExFormatTimeMMSS();

                    if (TimeBar != null)
                        TimeBar.fillAmount = uiData.CrossCount / MaxBattleTime;
                }
                else
                {
                    FinishCount();
                }
            });
        }
        else
        {
            ClearTimer();
        }
    }
    public void FinishCount()
    {
        ClearTimer();
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Computed once from a fixed setting multiplied by 60, then cached. A setting of 10 gives 600.
    /// A cached value of zero counts as not yet loaded and is read again.
    /// </summary>
    private float MaxBattleTime
    {
        get
        {
            if (_maxBattleTime == 0f)
            {
                _maxBattleTime = Common.Settings.PBSettingsV3.Fixed[2401].Value * 60f;
            }
            return _maxBattleTime;
        }
    }

    /// <summary>
    /// Called from OnDisable as well, so no tick runs after the object is disabled.
    /// </summary>
    private void ClearTimer()
    {
        TimerEx.RemoveTimer(this);
    }

    private CrossUIData uiData
    {
        get
        {
            return (CrossUIData)Common.Data.PBDatas.UIDatas.UI(SID.CrossController);
        }
    }

    public void OnClickGoPVP()
    {
        CoroutineV2.Single(MainMenuController.ShowTheme(SID.CrossController, null)).Start(this);
    }
}
