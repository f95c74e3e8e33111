/*
 * Converts a RectTransform's anchoredPosition and sizeDelta to left, top, right and bottom offsets
 * in an AnchorPosition, and back again.
 */
using UnityEngine;

public static class RectTransformExtension
{
    /// <summary>
    /// 取得AnchorPosition 物件：左、上、右、下
    /// (相對於設定上發生Anchor生變改變時才使用)
    /// </summary>
    /// <param name="trans"></param>
    /// <returns></returns>
    public static AnchorPosition ExGetAnchorPosition(this RectTransform trans)
    {

        var anchorPos = trans.anchoredPosition;
        var sizeDelta = trans.sizeDelta;

        // Example: anchoredPosition (10,-20) with sizeDelta (-30,-50) gives Left 10, Top 20, Right
        // 20 and Bottom 30. ExSetAnchorPosition maps these back to the same two vectors.
        return new AnchorPosition(anchorPos.x, -anchorPos.y, -(sizeDelta.x + anchorPos.x), anchorPos.y - sizeDelta.y);
    }

    /// <summary>
    /// 設定AnchorPosition
    /// (相對於設定上發生Anchor生變改變時才使用)
    /// </summary>
    /// <param name="trans"></param>
    /// <param name="pos"></param>
    public static void ExSetAnchorPosition(this RectTransform trans, AnchorPosition pos)
    {
        var anchorPos = new Vector2(pos.Left, -pos.Top);
        var sizeDelta = new Vector2(-pos.Left - pos.Right, -pos.Top - pos.Bottom);
        trans.anchoredPosition = anchorPos;
        trans.sizeDelta = sizeDelta;
    }

}
