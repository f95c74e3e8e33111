/*
 * Hosts the member action popup. addObject loads the prefab from Resources, adds it under parent
 * and passes the chosen list row to init. init hands the row to the AllianceMemberSettingMenu,
 * shows the row again inside MemberPos highlighted, and moves the menu to the row's position;
 * OnClose, reached from the menu, destroys the popup.
 */
using UnityEngine;
using HeavyDutyInspector;

public class AllianceMemberSettingUI : MonoBehaviour {

    [Comment("會員資料位置", CommentType.Info)]
    public GameObject MemberPos;

    [Comment("設定定位", CommentType.Info)]
    public AllianceMemberSettingMenu SettingsPos;

    static public GameObject addObject(GameObject parent, AllianceMemberListRow rowObj)
    {
        GameObject asset = Resources.Load("Alliance/Prefab/AllianceMemberSettingUI", typeof(GameObject)) as GameObject;
        // A missing prefab returns null and nothing is added.
        if (asset == null) return null;

        //載入
        GameObject go = parent.ExAddChild(asset);
        go.transform.GetComponent<AllianceMemberSettingUI>().init(rowObj);
        return go;
    }

    private void init(AllianceMemberListRow obj)
    {
        SettingsPos.Init(obj);
        MemberPos.ExRemoveAllChildren();
        GameObject member = MemberPos.ExAddChild(obj.gameObject);
        member.transform.localPosition = Vector2.zero;
        // Removing ButtonEx keeps the row shown in the popup from reacting to clicks.
        Destroy(member.GetComponent<UnityEngine.UI.ButtonEx>());
        member.GetComponent<AllianceMemberListRow>().SerRowColor(true);
        SettingsPos.transform.position = obj.transform.position;
    }

    public void OnClose()
    {
        Destroy(this.gameObject);
    }
}
