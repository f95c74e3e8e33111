using HeavyDutyInspector;
using UnityEngine;

/// <summary>
/// 地圖上的區域入口 (named "m" + area id): shown once the area is open; a click opens the
/// area's jigsaw map (JigsawUIData.GetMapId).
/// </summary>
public class MapStageBtn : MonoBehaviour
{
    [Comment("新事件提示", CommentType.Info)]
    public GameObject NewObj;

    private int _areaId;

    /// <summary>
    /// open: 區域已開放, hasNew: 區域內有新事件, areaId: 區域編號
    /// </summary>
    public void init(bool open, bool hasNew, int areaId)
    {
        _areaId = areaId;
        gameObject.SetActive(open);
        if (NewObj)
        {
            NewObj.SetActive(hasNew);
        }
    }

    public void OnClick()
    {
        if (_areaId == 0)
        {
            return;
        }
        JigsawController.OpenJigsawMap(JigsawController.JgUIData.GetMapId(_areaId), -1, SID.MainMenuController);
    }
}
