/*
 * Serializable sprite tables that put an icon into an Image for attributes, stars, buffs and
 * rotated big stars. Most of the setters return early on a null Image; SingleBigStarSetting does
 * not. Attribute lookups use the value as the index, while the star, buff and big-star lookups
 * subtract one.
 */
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 屬性來源背景(拼圖底-0無,1水,2火,3木,4地 5迷霧)
/// </summary>
[System.Serializable]
public class AttributeBgSetting
{
    [Comment("屬性來源背景(拼圖底-0無,1水,2火,3木,4地 5迷霧)", CommentType.Info)]
    public Sprite[] SourceIcon;

    public void Set(Image obj, int attribute, bool isNativeSize = false)
    {
        if (obj == null)
            return;

        // The index is zero-based, so attribute 0 uses SourceIcon[0].
        obj.ExSetSprite(SourceIcon[attribute], isNativeSize);
    }
}

/// <summary>
/// 屬性來源 (0無,1藍,2紅,3綠,4黃)
/// </summary>
[System.Serializable]
public class AttributeSetting
{
    [Comment("屬性來源 (0無,1藍,2紅,3綠,4黃)", CommentType.Info)]
    public Sprite[] SourceIcon;

    public void Set(Image obj, PlayerAttribute attribute, bool isNativeSize = false)
    {
        if (obj == null)
            return;

        obj.ExSetSprite(SourceIcon[(int)attribute], isNativeSize);
    }
}

/// <summary>
/// 星星來源(1星~9星)
/// </summary>
[System.Serializable]
public class StarSetting
{
    [Comment("星星來源 (0 一星, 1 二星, 2 三星.....)", CommentType.Info)]
    public Sprite[] SourceIcon;

    public void Set(Image obj, int starNum, bool isNativeSize = false)
    {
        if (obj == null)
            return;

        // Zero stars hides the Image instead of setting a sprite.
        if (starNum == 0)
        {
            obj.gameObject.SetActive(false);
            return;
        }

        // A count at or above the array length logs a warning and is clamped to the last sprite.
        // For example, with 5 sprites a star count of 7 becomes 5 and uses SourceIcon[4].
        if (starNum >= SourceIcon.Length)
        {
            DebugEx.LogWarning("星數來源不夠，目標:" + starNum + ", 總共只有:" + SourceIcon.Length);
            starNum = SourceIcon.Length;
        }

        obj.ExSetSprite(SourceIcon[starNum - 1], isNativeSize);
    }
}

/// <summary>
/// 屬性來源 Enum  (0官廳類,1能力,2打寶率)
/// </summary>
[System.Serializable]
public class BuffSetting
{
    [Comment("屬性 (0官廳類,1能力,2打寶率,3銀幣獲取)", CommentType.Info)]
    public Sprite[] SourceIcon;

    public void Set(Image obj, FootholdBuffType buffType, bool isNativeSize = false)
    {
        if (obj == null)
            return;

        // The enum value is shifted down by one, so a buff value of 1 uses SourceIcon[0].
        obj.ExSetSprite(SourceIcon[(int)buffType -1], isNativeSize);
    }
}

/// <summary>
/// 單隻大的星星來源(包含角度的)
/// </summary>
[System.Serializable]
public class SingleBigStarSetting
{
    [Comment("星星來源(包含角度的) (0 一星, 1 二星, 2 三星.....)", CommentType.Info)]
    public Sprite[] SourceRotationIcon;

    public void SetWithRotation(Image obj, int star, bool isNativeSize = false)
    {
        // Unlike the other setters, this one has no null check on obj.
        obj.ExSetSprite(SourceRotationIcon[star - 1], isNativeSize);
    }
}
