/*
 * Drives the Unity view of a normal message box. After the base awake step, it copies the title,
 * button labels and content from its MessageNormalData into the wired Text fields, and shows the
 * cancel button only when the data asks for it.
 */
using Engine.Message;
using UnityEngine;
using UnityEngine.UI;

public class MessageNormal : BaseMessage
{
    [HeavyDutyInspector.Comment("訊息內容", HeavyDutyInspector.CommentType.Info)]
    public Text Content;
    [HeavyDutyInspector.Comment("標題", HeavyDutyInspector.CommentType.Info)]
    public Text Title;
    [HeavyDutyInspector.Comment("確定鈕", HeavyDutyInspector.CommentType.Info)]
    public Button EnterBtn;
    [HeavyDutyInspector.Comment("取消鈕", HeavyDutyInspector.CommentType.Info)]
    public Button CancalBtn;
    [HeavyDutyInspector.Comment("確定鈕文字", HeavyDutyInspector.CommentType.Info)]
    public Text EnterText;
    [HeavyDutyInspector.Comment("取消鈕文字", HeavyDutyInspector.CommentType.Info)]
    public Text CancalText;

    #region Override

    protected override void AwakeMessage()
    {
        base.AwakeMessage();

        // The cast throws if Data is not a MessageNormalData. Subclasses such as the bar and
        // confirm data pass the cast.
        MessageNormalData data = (MessageNormalData)this.Data;
        this.Title.text = data.TitleName;
        this.EnterText.text = data.EnterBtnName;
        this.Content.text = data.MainContent;
        this.CancalBtn.gameObject.SetActive(data.IsShowCancel);
        this.CancalText.text = data.CancelBtnName;
    }

    #endregion

    public void AddTitlePointAnim(float x)
    {
       // Loads the title animation prefab from Resources and adds it under the title. Only the
       // local x comes from the argument; the prefab's y is kept and z is set to zero.
       var load =  Resources.Load("Message/Prefab/TitlePointAnimation", typeof(GameObject)) as GameObject;
       var obj= GameObjectExtension.ExAddChild(Title.gameObject, load);

       obj.transform.localPosition = new Vector3(x, obj.transform.localPosition.y, 0f);
    }
}
