namespace Assets.Common.Scripts.Datas.UIData
{
    /// <summary>
    /// 外交頁面; tab "Button n" opens page n.
    /// </summary>
    public enum DiplomacyPageType
    {
        Friend = 1,
        Follow = 2,
        FB = 3,
    }
}
