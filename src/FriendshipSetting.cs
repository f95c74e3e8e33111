/*
 * Maps a FriendshipType to a sprite in SourceIcon and puts it on a UI Image.
 */
using DG.Tweening;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class FriendshipSetting
{
    [Comment("好友狀態 互為好友, 追隨關注,陌生路人,天梯(天選戰友),陪練,被關注",CommentType.Info)]
    public Sprite[] SourceIcon;

    /// <summary>
    /// 傳入Image 設定圖片
    /// </summary>
    public void Set(Image obj, FriendshipType type, bool isNativeSize = false)
    {
        // The enum's underlying value is used directly as the array index, so SourceIcon must be
        // ordered to match the enum values.
        int index = (int)type;
        obj.ExSetSprite(SourceIcon[index], isNativeSize);
    }
}
