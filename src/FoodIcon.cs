/*
 * Shows a food item's image, count and star rating. An optional first parameter decides whether
 * the count is visible.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// 食物圖示
/// </summary>
public class FoodIcon : BaseResourceObj
{
    [HeavyDutyInspector.Comment("道具圖示", HeavyDutyInspector.CommentType.Info)]
    public RawImage UIImage;
    [HeavyDutyInspector.Comment("道具數量", HeavyDutyInspector.CommentType.Info)]
    public Text UINumber;
    [HeavyDutyInspector.Comment("顯示數量", HeavyDutyInspector.CommentType.Info)]
    public GameObject UINumObj;
    [HeavyDutyInspector.Comment("Star圖示", HeavyDutyInspector.CommentType.Info)]
    public Image UIStarImage;  

    /// <summary>
    /// 初始化UI資訊
    /// </summary>
    protected override void InitialUIInfo()
    {
        base.InitialUIInfo();

        // Item is cast with as, so an item that is not a FoodItem leaves item null and the next
        // access throws. The image request runs as a coroutine and may finish later.
        FoodItem item = Item as FoodItem;
        //  設定圖片
        CoroutineV2.StartCoroutine(RequestTexture(UIImage, string.Format("images/items/item_{0}_{1}.png", 
                        (int)item.ResourceType, item.Id), (int)TextureType.DataTexture));

        //  文字顯示
        SetTextContent(UINumber, string.Format("X {0}", item.Count));

        //  設定星等
        MainControl.Instance.SourceManager.StarIconSetting.Set(UIStarImage, item.Star, false);

        // When Param is given, Param[0] must be a bool: true shows the count and false hides it.
        // Without Param the count is shown.
        if (Param != null)
        {
            bool isShow = (bool)Param[0];
            UINumObj.SetActive(isShow);
        }
        else
        {
            UINumObj.SetActive(true);            
        }

    }

    /// <summary>
    /// 隱藏數量
    /// </summary>
    public override void HideCount()
    {
        UINumObj.SetActive(false);
    }

    /// <summary>
    /// 清空UI資訊
    /// </summary>
    protected override void ClearUIInfo()
    {
        base.ClearUIInfo();
        ClearTexture(UIImage);
    }
}
