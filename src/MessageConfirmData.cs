/*
 * Holds data for a confirm dialog tied to a market item. It gives the base empty content and no
 * callbacks, so nothing is registered for confirm or cancel here.
 */
using Engine.Message;

public class MessageConfirmData : MessageNormalData
{
    public override string ResName { get { return "MessageConfirm"; } }

    public MessageConfirmType ConfirmType { get; private set; }
    public MarketItem ItemObj { get; private set; }

    public MessageConfirmData(MessageConfirmType confirmType, MarketItem itemObj)
        : base(string.Empty, null, null, true)
    {
        this.ConfirmType = confirmType;
        this.ItemObj = itemObj;
    }
}
