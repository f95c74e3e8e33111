namespace Assets.Tip.Scripts.Events
{
    /// <summary>
    /// UDPATE is dispatched when the open text tip closes or is replaced, so owners that keep its
    /// text up to date stop doing so.
    /// </summary>
    public enum TipDataType
    {
        UDPATE,
    }
}
