/*
 * Base for a world map prefab. It wires every island button to OnClickIsland, which stores the
 * chosen world and island in the map data and then calls the close action given to Init.
 */
using System;
using HeavyDutyInspector;
using UnityEngine;

/// <summary>
/// WorldMap 世界地圖基底
/// </summary>
public class WorldMapBase : MonoBehaviour
{
    #region Comment
    /// <summary>
    /// 島按鈕
    /// </summary>
    [Comment("島按鈕", CommentType.Info)]
    public IslandBtn[] AllIslandBtn;
    #endregion

    protected Action _onClose;

    public virtual void Init(int worldindex,Action close)
    {
        AllIslandBtn.ForEach(x => x.Init(worldindex,OnClickIsland));
        _onClose = close;
    }
    private void OnClickIsland(int worldIndex,int islandIndex)
    {
        MapController.ThisUIData.WorldIndex = worldIndex;
        MapController.ThisUIData.IslandIndex = islandIndex;
        _onClose();
    }
}
