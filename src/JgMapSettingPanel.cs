/*
 * Filter settings panel for the jigsaw map: a light stone toggle plus a scrolling list of filter
 * buttons, one per entry of a JSON array held in the settings strings. addObject instantiates the
 * prefab and calls init, which sets the toggle and the list's item count. SetFilterButton is the
 * per-item callback that registers each created button by its type. Button changes flow into
 * OnFilterButtonChanged, which keeps All exclusive and writes each change into
 * JigsawController.JgUIData; OnConfirm closes the panel and runs the callback given to addObject.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using HeavyDutyInspector;
using Common.Settings;

/// <summary>
/// 拼圖頁 - 篩選介面
///  /ixdoc?p=ui&id=10901
/// </summary>
/// <remarks>
/// 類別定義依照目前全域的ScrollRect方式，同Base的addIndex方法。
/// GameObject的類別定義需要為GameObject，否則無法傳入setButton的方法參數中
/// 依照不同filter item定義類別物件，而方法則交由選單此解觸發實行
/// </remarks>
public class JgMapSettingPanel : MonoBehaviour
{
    [Comment( "選單物件", CommentType.Info )]
    public ScrollRectV2_Resource LayoutGroup;
    [Comment( "炬光石需求", CommentType.Info )]
    public Toggle LightStonToggle;

    private int _mapId;
    private Dictionary<FootholdType, JgFilterButton> _buttonLists;
    private Action _callBack;

    #region UI初始化
    /// <summary>
    /// 此class對外提供調用的method
    /// </summary>
    public static GameObject addObject( GameObject parent,Action callback )
    {
        GameObject resTarget = Resources.Load( "Jigsaw/Prefab/JgMapSettingPanel"
            , typeof( GameObject ) ) as GameObject;
        GameObject instantTarget = parent.ExAddChild( resTarget );
        instantTarget.transform.GetComponent<JgMapSettingPanel>().init( callback );
        return instantTarget;
    }

    /// <summary>
    /// 初始化，且在類別呼叫後必須執行
    /// </summary>
    /// <param name="callback"></param>
    private void init( Action callback )
    {
        _callBack = callback;
        // The light stone option applies only to maps of type MIST; elsewhere the toggle is
        // disabled and shown off regardless of the saved status.
        bool stoneStatus = PBSettingsV3.Map[ JigsawController.JgUIData.MapID ].Type == MapType.MIST;

        LightStonToggle.interactable = stoneStatus;
        LightStonToggle.isOn = stoneStatus && JigsawController.JgUIData.StoneStatus;
        
        _buttonLists = new Dictionary<FootholdType, JgFilterButton>();
        // GetFilterSeq parses the settings string again on every read, here and for each button.
        LayoutGroup.itemCount = GetFilterSeq.Count;
    }
    #endregion

    /// <summary>
    /// 從setting取得拼圖難度篩選的參數名稱列表
    /// 兩個條件，一個是由前端最大可能數量做初始列表數量決定，在這邊統一篩選出正常的列表使用
    /// 第2個是前端需要再細分類題之成就解鎖，這塊將在添加物件前的篩選條件
    /// </summary>
    private Json GetFilterSeq
    {
        get
        {
            // StringCommon entry 24 holds a JSON array of FootholdType values that sets the
            // buttons' order.
            Json jsonData = Json.Parse( PBSettingsV3.Map.StringCommon[ 24 ].Msg );
            jsonData.IsArray = true;
            return jsonData;
        }
    }

    #region ScrollRect previs set button
    /// <summary>
    /// 添加子物件item前的回呼設定，依照不同ScrollRect item編號，直接設定物件下的class
    /// </summary>
    /// <param name="index"></param>
    /// <param name="go"></param>
    public void SetFilterButton( int index,GameObject go )
    {
        FootholdType type = ( FootholdType )( int )GetFilterSeq[ index ];
        JgFilterButton button = go.GetComponent<JgFilterButton>();

        // When the type is already registered, the stored button is set up again instead of the
        // component on go.
        if( !_buttonLists.ContainsKey( type ) )
        {
            _buttonLists[ type ] = button;
        }

        _buttonLists[ type ].SetButton( type, OnFilterButtonChanged );
    }
    #endregion

    #region 拼圖篩選按鈕聯動
    /// <summary>
    /// 按鈕狀態改
    /// </summary>
    public void OnFilterButtonChanged( FootholdType type, bool status )
    {
        if ( type == FootholdType.All )
        {
            // Pressing All releases every other button and presses All; releasing All changes no
            // other button.
            if ( status )
            {
                bool st = false;
                foreach ( KeyValuePair<FootholdType, JgFilterButton> kv in _buttonLists )
                {
                    st = kv.Key == FootholdType.All;
                    kv.Value.SetButtonStatus( st );
                }
            }
        }

        if ( type != FootholdType.All )
        {
            // Any change to a specific type releases All, whether that type was pressed or
            // released.
            _buttonLists[ FootholdType.All ].SetButtonStatus( false );
        }

        // Every change, All included, is passed on to the shared filter data.
        JigsawController.JgUIData.SetFilterData( type, status );
    }
    #endregion

    #region Toggle按下事件
    public void OnLightStone( bool status )
    {
        JigsawController.JgUIData.StoneStatus = status;//P10.Jigsaw拼圖頁,拼圖篩選條件炬光石切換時的圖片
    }
    #endregion

    #region 所有連動的方法
    public void OnClose()
    {
        Destroy( gameObject );
    }
    #endregion

    #region 確認鈕連動
    public void OnConfirm()
    {
        OnClose();
        // Destroy takes effect at the end of the frame, so the callback still runs after OnClose.
        _callBack();//在close後增加按鈕回calback，將在主頁刷新列表資訊(暫時)
    }
    #endregion
}
