/*
 * Full-screen collection panel for one map, added under MainControl.NowCanvas. init takes the
 * map's jigsaw ids from the map table, sets the scroll list's item count to match and shows the
 * map's completion rate. SetItemBox then fills each created item with the jigsaw at that index and
 * passes this panel's object so the item can close the whole panel when a jigsaw is opened.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using HeavyDutyInspector;
using Common.Settings;
using Engine;
using Common.Data;

/// <summary>
/// 拼圖頁 - 收集介面
/// /ixdoc?p=ui&id=10902
/// </summary>
public class JigsawCollectionPanel : MonoBehaviour
{
    [Comment( "選單物件", CommentType.Info )]
    public ScrollRectV2_Resource LayoutGroup;
    [Comment( "搜集率",CommentType.Info)]
    public Text JsRateTxt; 

    private int _mapId;
    private List<int> _jigsawLists;

    #region UI初始化
    /// <summary>
    /// 此class對外提供調用的method
    /// </summary>
    public static GameObject addObject( int mapID )
    {
        GameObject resTarget = Resources.Load( "Jigsaw/Prefab/JigsawCollectionPanel"
            , typeof( GameObject ) ) as GameObject;

        GameObject instantTarget = MainControl.NowCanvas.ExAddChild( resTarget );
        instantTarget.transform.GetComponent<JigsawCollectionPanel>().init( mapID );
        return instantTarget;
    }

    /// <summary>
    /// 初始化，且在類別呼叫後必須執行
    /// </summary>
    /// <param name="mapID"></param>
    private void init( int mapID )
    {
        _mapId = mapID;

        //依照傳入的主題編號，取得表格該主題ID底下的拼圖列表
        _jigsawLists = PBSettingsV3.Map.GetJigsawInMap( mapID );
        LayoutGroup.itemCount = _jigsawLists.Count;
        
        // The completion rate from the player's jigsaw data is formatted through string 1590.
        JsRateTxt.text = PBSettingsV3.String[ 1590 ].Msg.ExCombineString( PBDatas.JigsawData.GetMapCompleteRate(mapID) );
    }
    #endregion

    #region ScrollRect previs set button
    /// <summary>
    /// 添加子物件item前的回呼設定
    /// </summary>
    /// <param name="index"></param>
    /// <param name="go"></param>
    public void SetItemBox( int index, GameObject go )
    {
        // Returns without filling the item when init has not set the list.
        if( null == _jigsawLists || _jigsawLists.Count < 0 )
        {
            return;
        }

        // index stays within _jigsawLists because the item count was set from its length in init.
        go.GetComponent<JigsawCollectionItem>().SetJigsawData( _jigsawLists[ index ], gameObject );//初始化
    }
    #endregion

    /// <summary>
    /// 關閉介面
    /// </summary>
    public void OnClose()
    {
        Destroy( gameObject );
    }
}
