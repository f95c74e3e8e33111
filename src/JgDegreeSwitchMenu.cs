/*
 * Builds a drop-down menu listing every difficulty variant of the map currently open in the jigsaw
 * view. init reads the map's name id, looks up its difficulty set, sizes the background and button
 * area to 80 units per entry, then adds one JgDegreeBtn per entry. Each button gets OnClose as its
 * close callback, so clicking any of them destroys the menu. The background colour comes from a
 * hex string in the settings chosen by the current map's difficulty.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using HeavyDutyInspector;
using Cyrevio.UI;
using Common.Settings;
using Engine;
using Common.Settings.TablesV3;

/// <summary>
/// 切換難易度的選單顯示
/// </summary>
public class JgDegreeSwitchMenu : MonoBehaviour
{
    [Comment( "底圖", CommentType.Info )]
    public GameObject BgObj;
    [Comment( "按鈕位置", CommentType.Info )]
    public GameObject BtnPos;
    
    /// <summary>
    /// Height per difficulty entry; with three entries the menu is 240 high and each background
    /// child 210.
    /// </summary>
    private const int BaseHeight = 80;
    private int _mapId;

    /// <summary>
    /// 此class對外提供調用的method
    /// </summary>
    public static GameObject addObject( GameObject parent)
    {
        GameObject resTarget = Resources.Load( "Jigsaw/Prefab/JgDegreeSwitchMenu"
            , typeof( GameObject ) ) as GameObject;
        GameObject instantTarget = parent.ExAddChild( resTarget );
        instantTarget.transform.GetComponent<JgDegreeSwitchMenu>().init();
        return instantTarget;
    }

    /// <summary>
    /// 初始化，且在類別呼叫後必須執行
    /// </summary>
    private void init()
    {
        // Clears buttons left in the prefab so only those added below remain.
        BtnPos.ExRemoveAllChildren();

        _mapId = JigsawController.JgUIData.MapID;

        #region 依照難易度區塊數量決定選單高度
        // The difficulty set is looked up by the map's name id, not by the map id.
        int nameID = PBSettingsV3.Map[ _mapId ].NameId;
        Json degreeSet = PBSettingsV3.Map.MapDifficultSet[nameID].Set;
        int roomCount = degreeSet.Count;

        float sizeHeight = roomCount * BaseHeight;
        Vector2 size = new Vector2( 150, sizeHeight );
        RectTransform bgTarget = BgObj.GetComponent<RectTransform>();
        bgTarget.sizeDelta = size;
        int bgCCount = bgTarget.childCount;
        for ( int i = 0; i < bgCCount; ++i )
        {
            // Each background child keeps a fixed width of 14 and is 30 shorter than the menu.
            bgTarget.GetChild( i ).gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2( 14, ( sizeHeight-30 ) );
        }

        RectTransform btnTarget = BtnPos.GetComponent<RectTransform>();
        btnTarget.sizeDelta = size;

        foreach ( KeyValuePair<string, Json> data in degreeSet )
        {
            // Each value in the set is the map id for one difficulty button.
            int id = ( int )data.Value;
            JgDegreeBtn.addObject( BtnPos, id, OnClose );
        }
        #endregion

        #region 選單底圖配色
        {//set bg color
            int index = ( int )PBSettingsV3.Map.MapDegree( JigsawController.JgUIData.MapID );
            {
                // StringCommon entries from 30 upward hold hex colours, one per difficulty value;
                // difficulty 2 reads entry 32.
                int rate = 30 + index;//拼圖難度字串維護
                {
                    string jigsawProMethodStr = PBSettingsV3.Map.StringCommon[ rate ].Msg;
                    {
                        Image bgImg = BgObj.GetComponent<Image>();
                        bgImg.color = ColorEx.GetColorFromHex( jigsawProMethodStr );
                    }
                }
            }
        }
        #endregion
    }
    #region 連動的方法
    public void OnClose()
    {
        Destroy( gameObject );
    }
    #endregion
}
