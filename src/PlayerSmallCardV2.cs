/*
 * Shows a small card for either a PlayerBase or a PlayerNewArmy item and throws
 * NotSupportedException for any other item type. Both branches fill the image, position, attribute
 * and star icons. Only PlayerBase gets break, frame, Born and level text and a lock icon, while
 * PlayerNewArmy shows its level on the left and has no effects. Lock updates from PlayerBigCardV2
 * reach the card only while it is enabled.
 */
using Common.Players;
using Engine.Utility;
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;
using Common.UI;

public class PlayerSmallCardV2 : BaseResourceObj
{
    [Comment("卡片圖式", CommentType.Info)]
    public RawImage UIImage;

    [Comment("卡片特效容器", CommentType.Info)]
    public GameObject CardEffectContainer;

    [Comment("屬性 (0水,1火,2木,3雷)", CommentType.Info)]
    public Image UIAttribute;

    [Comment("星數", CommentType.Info)]
    public Image UIStarImg;

    [Comment("角色職業Icon 步 騎 弓 輔 策", CommentType.Info)]
    public Image UISep;

    [Comment("LockIcon", CommentType.Info)]
    public GameObject LockIcon;

    [Comment("左邊文字", CommentType.Info)]
    public Text UILeft;

    [Comment("右邊文字", CommentType.Info)]
    public Text UIRight;

    [Comment("突破Icon位置", CommentType.Info)]
    public GameObject IconBreakPoint;

    //InitialUIInfo
    protected override void InitialUIInfo()
    {
        base.InitialUIInfo();
        //Check Item
        if (Item.ExIsFrom(typeof(PlayerBase)))
        {
            PlayerBase pBase = (PlayerBase)Item;

            //Image
            pBase.AddCardImage(PlayerImageSize.Small, UIImage);
            //Sep
            MainControl.Instance.SourceManager.SepIconSetting.Set(UISep, pBase.Sep, false);
            //Attribute
            MainControl.Instance.SourceManager.AttributeIconSetting.Set(UIAttribute, pBase.Attribute, false);
            //Star
            MainControl.Instance.SourceManager.StarIconSetting.Set(UIStarImg, pBase.Star, false);
            //Break
            MainControl.Instance.SourceManager.SetIconBreak(IconBreakPoint, pBase.Break, pBase.AwakeStep);
            //Frame
            MainControl.Instance.SourceManager.SetSmallCardBlock(CardEffectContainer, pBase.Star);

            //Left
            SetTextContent(UILeft, "G" + pBase.Born);
            //Right
            SetTextContent(UIRight, "Lv" + pBase.Level);
            // LockIcon has no null check here, unlike in UpdateFromPlayerBigCard.
            LockIcon.SetActive(pBase.Lock);
        }
        else if(Item.ExIsFrom(typeof(PlayerNewArmy)))
        {
            PlayerNewArmy nBase = (PlayerNewArmy)Item;

            //Image
            nBase.AddCardImage(PlayerImageSize.Small, UIImage);
            //Sep
            MainControl.Instance.SourceManager.SepIconSetting.Set(UISep, nBase.Sep, false);
            //Attribute
            MainControl.Instance.SourceManager.AttributeIconSetting.Set(UIAttribute, nBase.Attribute, false);
            //Star
            MainControl.Instance.SourceManager.StarIconSetting.Set(UIStarImg, nBase.Star, false);
            //Break
            MainControl.Instance.SourceManager.SetIconBreak(IconBreakPoint, 0, 0);
            //Left
            SetTextContent(UILeft, "Lv." + nBase.Level);
            //Right
            ClearObj(UIRight);
            LockIcon.SetActive(false);
            // New army cards have no frame effect, so anything left in the container from a
            // previously shown item is removed.
            ClearCardEffect();
        }
        else
        {
            throw new System.NotSupportedException("角色小卡導入錯誤的類別: " + Item.GetType());
        }
    }

    protected override void ClearUIInfo()
    {
        base.ClearUIInfo();
        ClearTexture(UIImage);
        ClearCardEffect();
    }

    public void ClearCardEffect()
    {
        CardEffectContainer.ExRemoveAllChildren();
    }

    /// <summary>
    /// Acts only on PlayerBase items that support locking and match the event's PlayerId. It
    /// mirrors the big card's Lock value onto the icon and onto the stored item.
    /// </summary>
    private void UpdateFromPlayerBigCard(object[] obj = null)
    {
        DebugEx.LogWarning(new object[] {"UpdateFromPlayerBigCard"});
        if (Item == null)
        {
            return;
        }
        if (Item.ExIsFrom(typeof(PlayerBase)))
        {
            PlayerBase playerBase = (PlayerBase)Item;
            PlayerDB player = (PlayerDB)obj[0];
            if (playerBase.WithLockFunc)
            {
                if (player.PlayerId != playerBase.PlayerId)
                {
                    return;
                }
                if (LockIcon)
                {
                    LockIcon.SetActive(player.Lock);
                }
                playerBase.Lock = player.Lock;
            }
        }
    }

    /// <summary>
    /// The listener is registered only while the card is enabled and removed on disable, so
    /// disabled cards do not react to lock changes.
    /// </summary>
    void OnEnable()
    {
        PlayerBigCardV2.BigCardEvent.AddCallback(PlayerBigCardEventType.Update_Lock, UpdateFromPlayerBigCard);
    }

    void OnDisable()
    {
        PlayerBigCardV2.BigCardEvent.RemoveCallback(PlayerBigCardEventType.Update_Lock, UpdateFromPlayerBigCard);
    }
}
