/*
 * Holds data for a check-confirm dialog that uses the "MessageCheckConfirm" resource and always
 * shows cancel. It carries a confirm type and method that are set only in the constructor.
 */
using System;
using Engine.Message;

public class MessageCheckConfirmData : MessageNormalData
{
    public override string ResName { get { return "MessageCheckConfirm"; } }
    public CheckConfirmType ConfirmType { get; private set; }
    public CheckConfirmMethod Method { get; private set; }

    public MessageCheckConfirmData(CheckConfirmType confirmType, CheckConfirmMethod method, string content, Action<object[]> yesCallback, Action<object[]> noCallback)
        : base(content, yesCallback, noCallback, true)
    {
        this.ConfirmType = confirmType;
        this.Method = method;
    }
}
