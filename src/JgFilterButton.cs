/*
 * Drives one toggle in the jigsaw filter panel for a single FootholdType. SetButton draws the
 * type's icon and label, then reads the shared filter bitmask in JigsawController.JgUIData to
 * decide whether the toggle starts pressed. SetButtonStatus sets the TabButton through
 * IsOnWithoutDispatchEvent, and grays and disables types that have no jigsaw list. User changes go
 * through OnButtonChanged to the callback stored by SetButton, so SetButton must run first.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using HeavyDutyInspector;
using Common.Audio;
using Common.Settings;
using Cyrevio.UI;

public class JgFilterButton : MonoBehaviour
{
    [Comment( "選取文字", CommentType.Info )]
    public Text ButtonCheckTxt;//選取後的文字訊息內容
    [Comment( "一般文字", CommentType.Info )]
    public Text ButtonNormalTxt;//未勾選時的文字訊息內容
    [Comment( "據點樣式位置", CommentType.Info )]
    public GameObject FootholdPos;

    private FootholdType _type;  //按鈕的標準類型
    private Action<FootholdType, bool> _buttonChange;

    #region UI初始化
    /// <summary>
    /// 外部的初始化按鈕資訊的方法
    /// </summary>
    /// <param name="type">此按鈕的類型</param>
    /// <param name="buttonChange">按鈕狀態改變的呼叫方法，有按鈕變準備選取中、放開2種狀態</param>
    public void SetButton( FootholdType type, Action<FootholdType,bool> buttonChange )
    {
        _type = type;
        _buttonChange = buttonChange;

        FootholdPos.ExRemoveAllChildren();
        FootholdBase.AddIcon( FootholdPos, _type, FootholdActivityType.Nil );
        
        // Label strings lie consecutively from entry 1651 upward, indexed by the enum value.
        string Msg = PBSettingsV3.String[ ( int ) type + 1651 ].Msg;//拼圖難度/率/屬性字串表化
        ButtonNormalTxt.text = Msg;
        ButtonCheckTxt.text = Msg;
        
        int filterFlag = JigsawController.JgUIData.FilterFlag;
        bool isDown = false;

        // All counts as pressed only when no filter bit is set.
        if ( type == FootholdType.All && filterFlag == 0)
        {
            //All按鈕且沒有設定status時，為true
            isDown = true;
        }
        else
        {
            int offset = ( ( int )type ) - 1;//此step為因為Enum為全部類型為0，但實際運作狀態為第0筆，故減1得offset
            // Each non-All type owns bit (value - 1); enum value 3 checks bit 2, mask 4, so a flag
            // of 5 marks it pressed.
            isDown = ( ( 1 << offset ) & filterFlag ) > 0;
        }
        SetButtonStatus( isDown );
    }

    /// <summary>
    /// 外部設定按鈕狀態
    /// </summary>
    /// <param name="status"></param>
    public void SetButtonStatus( bool status )
    {
        TabButton tabButton = gameObject.GetComponent<TabButton>();
        // A type with no jigsaw list is grayed and disabled, but the pressed state below is still
        // applied.
        if ( null == JigsawController.JgUIData.FhJgList( _type ) )
        {//按鈕沒有作用時，設定為不可點選狀態
            gameObject.GetComponent<UguiFx>().Fx = UguiFxName.Gray;
            tabButton.Interactable = false;
        }

        tabButton.IsOnWithoutDispatchEvent = status;
    }
    
    /// <summary>
    /// 按鈕選中狀態改變時，由該按鈕回頭呼叫最上層的方法
    /// </summary>
    /// <param name="status"></param>
    public void OnButtonChanged( bool status )
    {
        // With no filter bits set, the All toggle cannot be released: it is pressed again and the
        // change never reaches the callback.
        if( JigsawController.JgUIData.FilterFlag == 0 && _type == FootholdType.All && status == false )
        {
            SetButtonStatus( true );
            return;
        }

        PBAudio.Play( AudioID.Click2 );
        _buttonChange( _type, status );
    }
    #endregion
}
