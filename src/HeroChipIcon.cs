/*
 * Shows a hero chip as the hero's card image with a chip badge, a star rating and a count, all
 * taken from a HeroChipDB.
 */
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;

/// <summary>
/// 英雄碎片圖示
/// </summary>  
public class HeroChipIcon : BaseResourceObj
{
    [HeavyDutyInspector.Comment("英雄圖示", HeavyDutyInspector.CommentType.Info)]
    public RawImage UIImage;
    [HeavyDutyInspector.Comment("Chip圖示", HeavyDutyInspector.CommentType.Info)]
    public RawImage UIChipImage;
    [HeavyDutyInspector.Comment("Star圖示", HeavyDutyInspector.CommentType.Info)]
    public Image UIStarImage;
    [HeavyDutyInspector.Comment("道具數量", HeavyDutyInspector.CommentType.Info)]
    public Text UINumber;
    [HeavyDutyInspector.Comment("顯示數量", HeavyDutyInspector.CommentType.Info)]
    public GameObject UINumObj;

    /// <summary>
    /// 初始化UI資訊
    /// </summary>
    protected override void InitialUIInfo()
    {
        base.InitialUIInfo();

        // Item must be a HeroChipDB, or item is null and the next call throws.
        HeroChipDB item = Item as HeroChipDB;

        //  設定圖片
        item.AddCardImage(PlayerImageSize.Small, UIImage);
        // The badge is the common chip icon for the hero's star: CommonChip is indexed by
        // item.Star and its IconId fills the path, so heroes of the same star share one badge.
        SetTexture(UIChipImage, string.Format("images/items/item_{0}_{1}.png",
                     (int)ResourceItemType.COMMON_CHIP, Common.Settings.PBSettingsV3.CommonChip[item.Star].IconId), (int)TextureType.DataTexture);

        //  文字顯示
        SetTextContent(UINumber, string.Format("X {0}", item.Count));

        //  設定星等
        MainControl.Instance.SourceManager.StarIconSetting.Set(UIStarImage, item.Star, false);

        // The count is always shown on setup; HideCount turns it off.
        UINumObj.SetActive(true);
    }

    /// <summary>
    /// 清空UI資訊
    /// </summary>
    protected override void ClearUIInfo()
    {
        base.ClearUIInfo();
        ClearTexture(UIImage);
    }

    /// <summary>
    /// 隱藏數量
    /// </summary>
    public override void HideCount()
    {
        UINumObj.SetActive(false);
    }
}
