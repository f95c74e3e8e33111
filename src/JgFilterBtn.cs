/*
 * Filter button that reports its configured FootholdType through an inspector-wired UnityEvent
 * when clicked, and can switch between normal and gray effects.
 */
using UnityEngine;
using Cyrevio.UI;
using HeavyDutyInspector;
using System;
using UnityEngine.Events;

/// <summary>
/// 篩選的按鈕元件
/// </summary>
public class JgFilterBtn : MonoBehaviour
{
    /// <summary>
    /// A concrete serializable subclass is needed for the generic UnityEvent to appear in the
    /// inspector.
    /// </summary>
    [Serializable]
    public class FootholdTypeEvent : UnityEvent<FootholdType>
    { }

    [Comment( "放開事件", CommentType.Info )]
    public FootholdTypeEvent OnBtnPointerUp;
    
    private bool     _disable = false;
    private bool     _enter   = false;
    /// <summary>
    /// 設定按鈕篩選類型
    /// </summary>
    [Comment( "按鈕群組", CommentType.Info )]
    public GameObject Group;
    [Comment( "按鈕類型", CommentType.Info )]
    public FootholdType BtnType;

    public void SetBtnStatus( bool status )
    {
        _disable = status;
        // A true status shows the normal effect; false grays the button.
        UguiFxName fx = status ? UguiFxName.Normal : UguiFxName.Gray;
        gameObject.GetComponent<UguiFx>().Fx = fx;
    }

    public void OnClick()
    {
        OnBtnPointerUp.Invoke( BtnType );
    }
}
