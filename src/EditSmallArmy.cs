/*
 * Fills a small army card's picture, star, class and attribute icons from a PlayerNewArmy, leaving
 * them as they were when the army is null.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Players;
using HeavyDutyInspector;

public class EditSmallArmy : MonoBehaviour
{
    [Comment("部隊圖", CommentType.Info)]
    public RawImage UIImage;

    [Comment("星星", CommentType.Info)]
    public Image UIStar;

    [Comment("職業", CommentType.Info)]
    public Image Sep;

    [Comment("屬性", CommentType.Info)]
    public Image Attribute;

    public void SetArmy(PlayerNewArmy army)
    {
        
        if (army == null)
            return;
        
        // The icons come from the shared setting tables held by MainControl.Instance's
        // SourceManager.
        army.AddCardImage(PlayerImageSize.Small, UIImage);
        MainControl.Instance.SourceManager.StarIconSetting.Set(UIStar, army.Star);
        MainControl.Instance.SourceManager.SepIconSetting.Set(Sep, army.Sep);
        MainControl.Instance.SourceManager.AttributeIconSetting.Set(Attribute, army.Attribute);
    }

}
