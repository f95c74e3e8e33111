/*
 * Puts a treasure sprite on a UI Image, chosen by a type number that counts from 1.
 */
using DG.Tweening;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class GrantSetting
{
    [Comment("寶物", CommentType.Info)]
    public Sprite[] SourceIcon;

    /// <summary>
    /// 傳入Image 設定圖片
    /// </summary>
	public void Set(Image obj, int type, bool isNativeSize = false)
    {
        // Type 1 selects SourceIcon[0]; type 0 gives index -1 and throws.
        obj.ExSetSprite(SourceIcon[type-1], isNativeSize);
    }
}
