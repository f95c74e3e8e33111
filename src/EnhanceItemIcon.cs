/*
 * Shows an enhancement item's image, star rating and "X n" count by casting Item to ItemUpDB in
 * InitialUIInfo. ClearUIInfo releases the image, and HideCount hides the count.
 */
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;

public class EnhanceItemIcon : BaseResourceObj
{
    /// <summary>
    /// 道具圖示
    /// </summary>
    [HeavyDutyInspector.Comment("道具圖示", HeavyDutyInspector.CommentType.Info)]
    public RawImage UIImage;
    /// <summary>
    /// 道具數量
    /// </summary>
    [HeavyDutyInspector.Comment("道具數量", HeavyDutyInspector.CommentType.Info)]
    public Text UINumber;
    /// <summary>
    /// 顯示數量
    /// </summary>
    [HeavyDutyInspector.Comment("顯示數量", HeavyDutyInspector.CommentType.Info)]
    public GameObject UINumObj;
    /// <summary>
    /// Star圖示
    /// </summary>
    [HeavyDutyInspector.Comment("Star圖示", HeavyDutyInspector.CommentType.Info)]
    public Image UIStarImage;

    /// <summary>
    /// 初始化UI資訊
    /// </summary>
    protected override void InitialUIInfo()
    {
        base.InitialUIInfo();

        // Item must be an ItemUpDB, or item is null and the next access throws. The image is
        // requested in a coroutine, so it may appear after this method returns.
        Common.EnhanceItem.ItemUpDB item = Item as Common.EnhanceItem.ItemUpDB;

        //  設定圖片
        CoroutineV2.StartCoroutine(RequestTexture(UIImage, string.Format("images/items/item_{0}_{1}.png", 
                        (int)item.ResourceType, item.Id), (int)TextureType.DataTexture));

        //  設定星等
        MainControl.Instance.SourceManager.StarIconSetting.Set(UIStarImage, item.Star, false);
        
        //  文字顯示
        SetTextContent(UINumber, string.Format("X {0}", item.Number));

        // The count is always shown on setup; HideCount can turn it off afterwards.
        UINumObj.SetActive(true);
    }

    /// <summary>
    /// 清空UI資訊
    /// </summary>
    protected override void ClearUIInfo()
    {
        base.ClearUIInfo();
        // Clears the texture requested during InitialUIInfo.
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
