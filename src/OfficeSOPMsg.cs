/*
 * A popup with two panels switched by tabs. Create loads the prefab under MainControl.NowCanvas
 * and shows it with the first tab selected and the SOP panel visible. TabSwitch picks a panel from
 * the number in the button's name, and Hide destroys the popup.
 */
using UnityEngine;
using Cyrevio.UI;
using System;

/// <summary>
/// 房間 操作流程/遊戲規則 切換
/// </summary>
public class OfficeSOPMsg : MonoBehaviour {
    [HeavyDutyInspector.Comment("1操作流程, 2遊戲規則", HeavyDutyInspector.CommentType.Info)]
    public TabButton[] TabButtons;
    [HeavyDutyInspector.Comment("操作流程", HeavyDutyInspector.CommentType.Info)]
    public GameObject SOPMsg;
    [HeavyDutyInspector.Comment("遊戲規則", HeavyDutyInspector.CommentType.Info)]
    public GameObject RuleMsg;

    private void Show() {
        // Clears every tab through the non-dispatching setter, then marks the first one, so the
        // tabs match the panels set below.
        Array.ForEach<TabButton>(this.TabButtons, (TabButton c) => c.IsOnWithoutDispatchEvent = false);
        this.TabButtons[0].IsOnWithoutDispatchEvent = true;
        this.SOPMsg.SetActive(true);
        this.RuleMsg.SetActive(false);
        gameObject.SetActive(true);
    }

    public static GameObject Create() {
        GameObject obj = Resources.Load("Office/Prefab/MessageInfo", typeof(GameObject)) as GameObject;
        GameObject newObj = MainControl.NowCanvas.ExAddChild(obj);
        newObj.transform.GetComponent<OfficeSOPMsg>().Show();
        return newObj;
    }

    public void Hide() {
        Destroy(gameObject);
    }

    public void TabSwitch(TabButton btn) {
        // Button names must be "Button" followed by a number. For example, Button2 gives 2 and
        // shows RuleMsg. A name without a number makes int.Parse throw, and any number other than
        // 1 or 2 hides both panels.
        string name = btn.name.Replace("Button", string.Empty);
        int index = int.Parse(name);

        DebugEx.Log("TabSwitch:", index);

        this.SOPMsg.SetActive(index == 1);
        this.RuleMsg.SetActive(index == 2);
    }
}
