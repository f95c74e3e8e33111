namespace UnityEngine.UI
{
    /// <summary>
    /// 無限捲軸 whose cell prototype is a loaded resource; the cells are made and filled as in
    /// ScrollRectV2 (onItemUpdate fills cell n).
    /// </summary>
    public class ScrollRectV2_Resource : ScrollRectV2
    {
    }
}
