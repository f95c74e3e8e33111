/*
 * Builds data for a message shown with the "MessageBar" resource, with IsShowBar set true. The two
 * factories differ only in whether cancel is shown and whether both answers share one callback.
 */
using System;

public class MessageBarData : MessageNormalData
{
    public MessageBarData(string content, Action<object[]> yesCallback, Action<object[]> noCallback, bool isShowCancel)
        : base(content, yesCallback, noCallback, isShowCancel)
    {
        IsShowBar = true;
    }

    public override string ResName { get { return "MessageBar"; } }
    public bool IsShowBar { get; set; }
}

public class MessageBarMethod
{
    public static MessageBarData CreateYes(string msg, Action<object[]> callback = null)
    {
        // The one callback goes to both confirm and cancel, so it runs on either answer.
        return new MessageBarData(msg, callback, callback, false);
    }

    public static MessageBarData CreateYesNo(string msg, Action<object[]> yesCallback = null, Action<object[]> noCallback = null)
    {
        return new MessageBarData(msg, yesCallback, noCallback, true);
    }
}
