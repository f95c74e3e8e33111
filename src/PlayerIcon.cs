/*
 * Shows a player card's image, star rating and "X n" count. InitialUIInfo stores Item as Info and
 * calls the virtual SetPlayerImage and SetStarNew, which subclasses can override along with
 * ImageSize. ShowTip reads Info, so InitialUIInfo must run first.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Common.Players;

/// <summary>
/// PlayerIcon 顯示
/// </summary>
public class PlayerIcon : BaseResourceObj
{
    #region 欄位/屬性

    /// <summary>
    /// 卡片圖式
    /// </summary>
    [HeavyDutyInspector.Comment("卡片圖式", HeavyDutyInspector.CommentType.Info)]
    public RawImage UIImage = null;
    /// <summary>
    /// 星等
    /// </summary>
    [HeavyDutyInspector.Comment("星等", HeavyDutyInspector.CommentType.Info)]
    public Image UIStarImg = null;
    /// <summary>
    /// 數量底圖
    /// </summary>
    [HeavyDutyInspector.Comment("數量底圖", HeavyDutyInspector.CommentType.Info)]
    public GameObject UIAmountBG = null;
    /// <summary>
    /// 數量文字
    /// </summary>
    [HeavyDutyInspector.Comment("數量文字", HeavyDutyInspector.CommentType.Info)]
    public Text UINumber = null;

    /// <summary>
    /// 傳入圖片尺寸
    /// </summary>
    public virtual PlayerImageSize ImageSize { get { return PlayerImageSize.Small; } }
    /// <summary>
    /// 傳入Item資訊
    /// </summary>
    public PlayerBase Info { get; private set; }

    #endregion


    #region 方法
    /// <summary>
    /// 初始化UI資訊
    /// </summary>
    protected override void InitialUIInfo()
    {        
        base.InitialUIInfo();

        // Item is cast with as, so an item that is not a PlayerBase leaves Info null and the calls
        // below throw.
        Info = Item as PlayerBase;
        SetPlayerImage();
        SetStarNew();
        SetTextContent(UINumber, string.Format("X {0}", Info.Count));
        
        // The amount background is optional in the prefab; when it is not assigned, this step is
        // skipped.
        if (UIAmountBG != null)
        {
            UIAmountBG.SetActive(true);
        }

    }

    /// <summary>
    /// 清空UI資訊
    /// </summary>
    protected override void ClearUIInfo()
    {
        ClearTexture(UIImage);
    }

    /// <summary>
    /// 設定圖片
    /// </summary>
    public virtual void SetPlayerImage()
    {
        // The image size comes from ImageSize, which is Small unless a subclass overrides it.
        Info.AddCardImage(ImageSize, UIImage);
    }

    /// <summary>
    /// 設定角色星星
    /// </summary>
    public virtual void SetStarNew()
    {
        MainControl.Instance.SourceManager.StarIconSetting.Set(UIStarImg, Info.Star, false);        
    }

    /// <summary>
    /// 顯示Tip
    /// </summary>
    public void ShowTip()
    {
        // The tip sits 80 units above this icon's own position, with z forced to 0.
        TipManager.ShowTip(global::Tip.TipID.ItemTip, Info.Name,
                            new Vector3(transform.position.x, transform.position.y + 80, 0f));
    }
    #endregion
}
