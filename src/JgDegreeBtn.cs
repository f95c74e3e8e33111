/*
 * Creates one difficulty button for a map under a parent and shows that map's difficulty label,
 * achievement lock and new-event marker. addObject loads the prefab, adds it as a child and calls
 * init, which stores the map id and close callback before updateUI reads the settings tables and
 * player data. The button for the map already open in the jigsaw view is made non-interactive and
 * uses a different string template. OnClick relies on the state updateUI left in _islock and
 * _achieveId.
 */
using Common.Data;
using Common.MaterialItem;
using Common.Settings;
using Common.Settings.TablesV3;
using Engine;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;
using Cyrevio.UI;
using System;




public class JgDegreeBtn : MonoBehaviour
{
    [Comment( "難度文字", CommentType.Info )]
    public Text DegreeTxt;
    [Comment( "成就鎖", CommentType.Info )]
    public GameObject LockObj;
    [Comment( "新拼圖提示", CommentType.Info )]
    public GameObject NewObj;

    private bool _isFocus;
    private bool _islock;
    private int _achieveId;
    private int _mapId;
    private Action _closeCallBack;

    #region UI初始化
    /// <summary>
    /// Static entry point; the prefab must carry a JgDegreeBtn component, since init is called on
    /// it directly.
    /// </summary>
    public static GameObject addObject( GameObject parent,
        int mapId,
        Action closeCallback )
    {
        GameObject resTarget = Resources.Load( "Jigsaw/Prefab/JgDegreeBtn"
            , typeof( GameObject ) ) as GameObject;
        GameObject instantTarget = parent.ExAddChild( resTarget );
        instantTarget.transform.GetComponent<JgDegreeBtn>().init( mapId, closeCallback );
        return instantTarget;
    }

    /// <summary>
    /// 初始化，且在類別呼叫後必須執行
    /// </summary>
    private void init( int mapId, Action closeCallback )
    {
        _mapId = mapId;
        _closeCallBack = closeCallback;
        updateUI();
    }

    private void updateUI()
    {
        _achieveId = PBSettingsV3.Map[ _mapId ].Achieve;
        // _islock is true while the map's achievement is not unlocked; OnClick reads it to choose
        // between the lock panel and opening the map.
        _islock = false == PBDatas.AchieveData.IsUnlock( _achieveId );

        LockObj.SetActive( _islock );

        JigsawDegree degree = PBSettingsV3.Map.MapDegree( _mapId );
        _isFocus = JigsawController.JgUIData.MapID == _mapId;

        // StringCommon entry 22 is the template for the focused map and 23 for the others; the
        // degree name is combined into it below.
        int normalstr = _isFocus ? 22 : 23;//拼圖星級UI調整
        // The focused map is already open, so its button cannot be clicked.
        gameObject.GetComponent<ButtonEx2>().interactable = !_isFocus;
        
        // The difficulty enum value indexes StringCommon directly to get its display name.
        string showMsg = PBSettingsV3.Map.StringCommon[ ( int )degree ].Msg;
        DegreeTxt.text = PBSettingsV3.Map.StringCommon[ normalstr ].Msg.ExCombineString( showMsg );

        bool showNewMapEvent = MapController.ThisUIData.HasNeweEvent( _mapId );
        NewObj.SetActive( showNewMapEvent );
    }
    #endregion

    public void OnClick()
    {
        // The close callback runs first on both paths. A locked map then opens the lock panel with
        // a callback that runs updateUI if this button still exists; an unlocked map opens that map.
        _closeCallBack();

        if ( _islock )
        {
            AchieveCommonLockPanel.addObject( _achieveId, () => { if ( this != null ) updateUI(); } );
        }
        else
        {
            JigsawController.OpenJigsawMap( _mapId, -1, SID.MainMenuController );
        }
    }
}
