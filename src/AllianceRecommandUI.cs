/*
 * Loads the recommendation panel, which fills its container with an AllianceSearchListUI in
 * RECOMMAND mode and can open the alliance creation screen.
 */
using Assets.Alliance.Scripts.Enums;
using HeavyDutyInspector;
using UnityEngine;

public class AllianceRecommandUI : MonoBehaviour {

    [Comment("UI搜尋", CommentType.Info)]
    public GameObject UIPos;

    static public GameObject addObject(GameObject parent)
    {
        GameObject asset = Resources.Load("Alliance/Prefab/AllianceRecommandUI", typeof(GameObject)) as GameObject;
        if (asset == null) return null;

        //載入
        GameObject go = parent.ExAddChild(asset);
        go.transform.GetComponent<AllianceRecommandUI>().init();
        return go;
    }


    private void init()
    {
        UIPos.ExRemoveAllChildren();
        AllianceSearchListUI.addObject(UIPos, AllianceRowInfoUIType.RECOMMAND);
    }

    /// <summary>
    /// 創建聯盟
    /// </summary>
    public void OnCreateAlliance()
    {
        // The creation screen goes on MainControl.NowCanvas, not under this panel, so clearing
        // this panel's container leaves it open.
        AllianceCreateUI.addObject(MainControl.NowCanvas);
    }
}
