namespace Tip
{
    /// <summary>
    /// Text tip kinds. Each names its prefab under Resources "Tip/", e.g. "Tip/NormalTip".
    /// </summary>
    public enum TipID
    {
        NormalTip,
        ItemTip,
        NAME,
        ClickResource,
        Tip_1,
    }
}
