/*
 * Factory helpers for normal messages. CreateYes hides cancel and registers one callback for both
 * answers; CreateYesNo shows cancel and takes separate callbacks.
 */
using Engine.Message;
using System;

public class MessageNormalMethod
{
    public static MessageNormalData CreateYes(string msg, Action<object[]> callback = null)
    {
        return new MessageNormalData(msg, callback, callback, false);
    }

    public static MessageNormalData CreateYesNo(string msg, Action<object[]> yesCallback = null, Action<object[]> noCallback = null)
    {
        return new MessageNormalData(msg, yesCallback, noCallback, true);
    }
}
