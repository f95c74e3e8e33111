/*
 * Relays animation start and end signals to two callbacks stored by SetCallBack, which must run
 * before either signal arrives. PlayStart and PlayEnd invoke the same callbacks directly.
 */
using UnityEngine;
using HeavyDutyInspector;
using System;

/// <summary>
/// 拼圖動畫
/// </summary>
public class JgLoadingAnimator : MonoBehaviour
{
    [Comment( "動態控制器", CommentType.Info )]
    public Animator LoadingAnimator;

    private Action _startCallBack;
    private Action _closeCallBack;

    /// <summary>
    /// 外部初始化後呼叫設定回呼方法
    /// </summary>
    /// <param name="start"></param>
    /// <param name="end"></param>
    public void SetCallBack( Action start, Action end )
    {
        _startCallBack = start;
        _closeCallBack = end;
    }

    /// <summary>
    /// Runs the start callback at once, without waiting on the animator.
    /// </summary>
    public void PlayStart()
    {
        StartComplete();
    }

    public void PlayEnd()
    {
        EndComplete();
    }

    /// <summary>
    /// 動畫開始完成
    /// </summary>
    public void StartComplete()
    {
        _startCallBack();
    }

    /// <summary>
    /// 動畫結束 
    /// </summary>
    public void EndComplete()
    {
        _closeCallBack();
    }
}
