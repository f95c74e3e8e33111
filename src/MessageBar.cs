/*
 * Runs when a scrollable message dialog wakes: it sets the scroll area's height to the content's
 * height, keeping its own width, and shows or hides the scroll bar from MessageBarData.IsShowBar.
 */
using UnityEngine;

public class MessageBar : MessageNormal {
    [HeavyDutyInspector.Comment("滑動範圍", HeavyDutyInspector.CommentType.Info)]
    public GameObject UIScrollContent;//滑動範圍
    [HeavyDutyInspector.Comment("滾輪BAR", HeavyDutyInspector.CommentType.Info)]
    public GameObject UIBar;//滾輪BAR

    //初始設定
    protected override void AwakeMessage() {
        base.AwakeMessage();
        MessageBarData Bar = (MessageBarData)this.Data;
        //設定滑動範圍大小
        RectTransform scrollSize = this.UIScrollContent.GetComponent<RectTransform>();
        scrollSize.sizeDelta = new Vector2(scrollSize.sizeDelta.x,
            this.Content.GetComponent<RectTransform>().sizeDelta.y);
        //設定BAR隱藏
        this.UIBar.SetActive(Bar.IsShowBar);
    }
}
