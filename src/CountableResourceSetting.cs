/*
 * Serializable sprite tables, set in the inspector, that put an icon into an Image. Each lookup
 * takes a 1-based number and subtracts one to get the array index.
 */
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 卡背 星等
/// </summary>
[System.Serializable]
public class CardPackSetting
{
    [Comment("卡背 星等", CommentType.Info)]
    public Sprite[] SourceIcon;
    [Comment("other卡背 : Item", CommentType.Info)]
    public Sprite SourceItem;

    /// <summary>
    /// For example, star 3 selects SourceIcon[2]. A star of 0 or more than the array length is out
    /// of range.
    /// </summary>
    public void SetCardPack(Image obj, int star, bool isNativeSize = false)
    {
        obj.ExSetSprite(SourceIcon[star-1], isNativeSize);
    }
    public void SetItemPack(Image obj, bool isNativeSize = false)
    {
        obj.ExSetSprite(SourceItem, isNativeSize);
    }
    
}

/// <summary>
/// 官廳類點數
/// </summary>
[System.Serializable]
public class OfficePointSetting
{
    [Comment("官廳點數 (圓版)", CommentType.Info)]
    public Sprite[] SourceIcon;

    /// <summary>
    /// Uses the same 1-based mapping: an officeType of 1 selects SourceIcon[0].
    /// </summary>
    public void SetOfficePoint(Image obj, int officeType, bool isNativeSize = false)
    {
        obj.ExSetSprite(SourceIcon[officeType-1], isNativeSize);
    }
}

/// <summary>
/// 強化
/// </summary>
[System.Serializable]
public class EnhanceSetting
{
    [Comment("強化", CommentType.Info)]
    public Sprite[] SourceIcon;
    
    /// <summary>
    /// For example, a type of 2 selects SourceIcon[1].
    /// </summary>
    public void Set(Image obj, int type, bool isNativeSize = false)
    {
        obj.ExSetSprite(SourceIcon[type - 1], isNativeSize);
    }
}
