/*
 * Base data for the normal message box. It stores the content, registers the confirm and cancel
 * callbacks under their event types, and fills the title and button labels from Config defaults,
 * which callers may overwrite through the public setters. Subclasses override ResName to pick
 * another resource.
 */
using System;
using Engine.Message;

public class MessageNormalData : MessageData
{
    #region Config

    public override string ResName { get { return "MessageNormal"; } }

    #endregion

    public string MainContent { get; private set; }
    public bool IsShowCancel { get; private set; }
    public string TitleName { get; set; }
    public string EnterBtnName { get; set; }
    public string CancelBtnName { get; set; }

    public MessageNormalData(string content, Action<object[]> yesCallback, Action<object[]> noCallback, bool isShowCancel)
    {
        // Content that ExIsNullOrEmpty reports as empty is stored as string.Empty.
        this.MainContent = (!content.ExIsNullOrEmpty()) ? content : string.Empty;

        // A null callback is skipped, so that event type gets nothing registered from here.
        if (yesCallback != null)
        {
            this.AddCallback(MessageEventType.ENTER, yesCallback);
        }

        if (noCallback != null)
        {
            this.AddCallback(MessageEventType.CANCEL, noCallback);
        }

        this.IsShowCancel = isShowCancel;
        this.TitleName = Config.DefaultTitleStr;
        this.EnterBtnName = Config.DefaultEnterStr;
        this.CancelBtnName = Config.DefaultCancelStr;
    }
}
