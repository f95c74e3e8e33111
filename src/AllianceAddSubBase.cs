/*
 * Steps a nullable integer between distanceMinNum and distanceMaxNum by distanceNum, wrapping at
 * each end, and hands the current and new values to showAbilityTxt for subclasses to render. A tap
 * steps once; a long press steps at once and then repeats on a timer with a shrinking delay until
 * release. UpdateUI only reports the computed value; Value itself is set only by Init.
 */
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;
using System;

public class AllianceAddSubBase : MonoBehaviour
{
    [Comment( "顯示文字" )]
    public Text ShowText;

    private Action _callBack;

    public int? Value { set; get; }

    public void Init( int? value , Action callBack = null )
    {
        _callBack = callBack;

        Value = value;

        // A null value is shown as 0 for both arguments.
        var num = Value.ExIsNull() ? 0 : Value.Value;

        showAbilityTxt( num , num );
    }

    protected virtual void showAbilityTxt( float before , float progress )
    {
    }

    protected void RunCallBack()
    {
        if( _callBack != null )
        {
            _callBack();
        }
    }

    public void OnClickAdd()
    {
        UpdateUI( WAY.ADD );
    }

    //長按

    private enum WAY
    {
        ADD = 1,
        SUBTRACT = 2,
    }

    private WAY _longPressWay;

    private float _nowCount;

    private float _minCount = 0.1f;

    private float _subtraceNum = 0.2f;

    private float _startCount = 1f;

    private bool _pressFlag;

    public void OnClickLongPressAdd()
    {
        doLongPress( WAY.ADD );
    }

    public void OnClickLongPressSubStract()
    {
        doLongPress( WAY.SUBTRACT );
    }

    private void doLongPress( WAY type )
    {
        _pressFlag = true;

        _longPressWay = type;

        _nowCount = _startCount;

        checkLongPress( _nowCount );
    }

    public void OnClickLongRelease()
    {
        _pressFlag = false;
    }

    private void checkLongPress( float num = 0 )
    {
        if( _pressFlag )
        {
            // The delay shrinks by 0.2 per step and floors at 0.1: 1 becomes 0.8, 0.6, 0.4, 0.2,
            // then 0.1 from then on.
            if( ( _nowCount - _subtraceNum ) > _minCount )
            {
                _nowCount -= _subtraceNum;
            }
            else
            {
                _nowCount = _minCount;
            }

            UpdateUI( _longPressWay );

            // Each tick schedules the next one; clearing _pressFlag in OnClickLongRelease ends the
            // chain at its next callback.
            TimerEx.Countdown( _nowCount ).OnCompleted( checkLongPress ).Start( 0f );
        }
    }

    public void OnClickSubtract()
    {
        UpdateUI( WAY.SUBTRACT );
    }

    private void UpdateUI( WAY type )
    {
        // A null Value counts as distanceMinNum.
        var nowCount = Value.ExIsNull() ? ( float )distanceMinNum : ( float )Value.Value;

        float num = distanceMinNum;

        switch( type )
        {
            case WAY.ADD:

                // With the defaults (min 0, max 1, step 1), adding from 1 gives 2, which exceeds
                // 1, so the result wraps to 0.
                if( ( nowCount + distanceNum ) > distanceMaxNum )
                {
                    num = distanceMinNum;
                }
                else
                {
                    num = nowCount + distanceNum;
                }

                break;

            case WAY.SUBTRACT:

                var tempNum = nowCount - distanceNum;

                // Going below the minimum wraps to the maximum: subtracting from 0 gives -1, so
                // the result is 1.
                if( tempNum < distanceMinNum )
                {
                    num = distanceMaxNum;
                }
                else
                if( tempNum == distanceMinNum )
                {
                    num = distanceMinNum;
                }
                else
                {
                    num = ( nowCount - distanceNum );
                }

                break;
        }

        showAbilityTxt( nowCount , num );
    }

    protected virtual int distanceNum
    {
        get
        {
            return 1;
        }
    }

    protected virtual int distanceMaxNum
    {
        get
        {
            return 1;
        }
    }

    protected virtual int distanceMinNum
    {
        get
        {
            return 0;
        }
    }
}
