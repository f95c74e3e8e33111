namespace UnityEngine.UI
{
    /// <summary>
    /// 專案的按鈕 (a Button the guide adds and removes at run time).
    /// </summary>
    public class ButtonEx : Button
    {
    }
}
