/*
 * Draws the icon and count label for many resource kinds with one prefab. InitialUIInfo runs the
 * base setup and switches on Item.ResourceType. Each case casts Item to the matching class and
 * fills UIImage, UINumber and the visibility of UINumberObj. Most kinds load
 * images/items/item_{type}_{id}.png, where type is the numeric ResourceType, and label the count
 * as "X n". ClearUIInfo releases the texture, and HideCount hides the label afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Common道具圖示
/// </summary>
public class CommonItemIcon : BaseResourceObj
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
    /// 數量物件
    /// </summary>
    [HeavyDutyInspector.Comment("數量物件", HeavyDutyInspector.CommentType.Info)]
    public GameObject UINumberObj;

    /// <summary>
    /// 初始化UI資訊
    /// </summary>
    protected override void InitialUIInfo()
    {
        base.InitialUIInfo();

        // Each case casts Item with as, so if ResourceType does not match the item's class, the
        // variable is null and the next member access throws. Types with no case leave the widgets
        // as the base setup left them.
        switch (Item.ResourceType)
        {
            // Card and army icons take their image from the player object and hide the count
            // label.
            case ResourceItemType.CARD:
                Common.Players.PlayerBase player = Item as Common.Players.PlayerBase;
                player.AddCardImage(PlayerImageSize.Small, UIImage);
                UINumberObj.SetActive(false);
                break;

            case ResourceItemType.ARMY:
                Common.Players.PlayerNewArmy army = Item as Common.Players.PlayerNewArmy;
                army.AddCardImage(PlayerImageSize.Small, UIImage);
                UINumberObj.SetActive(false);
                break;

            case ResourceItemType.WEAPON:
                Common.Players.PlayerWeaponBase weapon = Item as Common.Players.PlayerWeaponBase;
                weapon.AddCardImage(PlayerImageSize.Small, UIImage);
                SetTextContent(UINumber, string.Format("X {0}", weapon.Count));
                UINumberObj.SetActive(true);
                // Weapons draw their image through the player object as cards do, but keep a
                // visible "X n" count.
                break;

            case ResourceItemType.OFFICE_POINT:
                Common.MaterialItem.OfficePointItemDB point = Item as Common.MaterialItem.OfficePointItemDB;
                // Example path: a type with numeric value T and Id 7 loads
                // images/items/item_T_7.png.
                SetTexture(UIImage, string.Format("images/items/item_{0}_{1}.png", (int)point.ResourceType, point.Id), (int)TextureType.DataTexture);
                SetTextContent(UINumber, string.Format("X {0}", point.Count));
                UINumberObj.SetActive(true);
                break;

            case ResourceItemType.ATTRIBUTE_FOOD:
                AttributeFoodItem food = Item as AttributeFoodItem;
                SetTexture(UIImage, string.Format("images/items/item_{0}_{1}.png", (int)food.ResourceType, food.Id), (int)TextureType.DataTexture);
                SetTextContent(UINumber, string.Format("X {0}", food.Count));
                UINumberObj.SetActive(true);
                break;

            case ResourceItemType.ATTRIBUTE_ITEM_UP:
                AttributeItemUpItem itemUp = Item as AttributeItemUpItem;
                SetTexture(UIImage, string.Format("images/items/item_{0}_{1}.png", (int)itemUp.ResourceType, itemUp.Id), (int)TextureType.DataTexture);
                SetTextContent(UINumber, string.Format("X {0}", itemUp.Count));
                UINumberObj.SetActive(true);
                break;

            case ResourceItemType.ARMY_CHIP:
                ArmyChipDB armyChip = Item as ArmyChipDB;
                // Army chips use their own image folder, keyed by the table's Img value rather
                // than by Id.
                SetTexture(UIImage, string.Format("images/ArmyChipIcon/{0}.png", armyChip.Img), (int)TextureType.DataTexture);
                SetTextContent(UINumber, string.Format("X {0}", armyChip.Count));
                UINumberObj.SetActive(true);
                break;

            case ResourceItemType.OFFICE_SKILL:
                OfficeSkillItem officeSkill = Item as OfficeSkillItem;
                // Office skills show the count as a level, "Lv.n", instead of "X n".
                SetTexture(UIImage, string.Format("images/items/item_{0}_{1}.png", (int)ResourceItemType.OFFICE_SKILL, officeSkill.Id), (int)TextureType.DataTexture);
                SetTextContent(UINumber, string.Format("Lv.{0}", officeSkill.Count));
                UINumberObj.SetActive(true);
                break;

            case ResourceItemType.SOUL:
                Common.MaterialItem.SoulItemDB soul = Item as Common.MaterialItem.SoulItemDB;
                SetTexture(UIImage, string.Format("images/items/item_{0}_{1}.png", (int)soul.ResourceType, soul.Id), (int)TextureType.DataTexture);
                SetTextContent(UINumber, string.Format("X {0}", soul.Count));
                UINumberObj.SetActive(true);
                break;

            case ResourceItemType.COMMON_CHIP:
                CommonChipDB commonChip = Item as CommonChipDB;
                // Common chips key the image by IconID, not by Id.
                SetTexture(UIImage, string.Format("images/items/item_{0}_{1}.png", (int)commonChip.ResourceType, commonChip.IconID), (int)TextureType.DataTexture);
                SetTextContent(UINumber, string.Format("X {0}", commonChip.Count));
                UINumberObj.SetActive(true);
                break;

            case ResourceItemType.LIGHT_STONE:
                Common.MaterialItem.LightStoneItemDB lightStone = Item as Common.MaterialItem.LightStoneItemDB;
                SetTexture(UIImage, string.Format("images/items/item_{0}_{1}.png", (int)lightStone.ResourceType, lightStone.Id), (int)TextureType.DataTexture);
                SetTextContent(UINumber, string.Format("X {0}", lightStone.Count));
                UINumberObj.SetActive(true);
                break;

            case ResourceItemType.BOOK:
                Common.MaterialItem.BookItemDB book = Item as Common.MaterialItem.BookItemDB;
                SetTexture(UIImage, string.Format("images/items/item_{0}_{1}.png", (int)book.ResourceType, book.Id), (int)TextureType.DataTexture);
                SetTextContent(UINumber, string.Format("X {0}", book.Count));
                UINumberObj.SetActive(true);
                break;

            case ResourceItemType.BUFF:
                Common.MaterialItem.BuffItemBase buff = Item as Common.MaterialItem.BuffItemBase;
                // Buffs key the image by BuffType and label it with Level.
                SetTexture(UIImage, string.Format("images/items/item_{0}_{1}.png", (int)buff.ResourceType, (int)buff.BuffType), (int)TextureType.DataTexture);
                SetTextContent(UINumber, string.Format("Lv.{0}", buff.Level));
                UINumberObj.SetActive(true);
                break;

            case ResourceItemType.AWAKE:
                // This case uses a direct cast, so a wrong item class throws InvalidCastException
                // here instead of giving null; the label shows the resource name instead of a
                // count.
                Common.MaterialItem.AwakeItemBase awake = (Common.MaterialItem.AwakeItemBase)Item;
                awake.Player.AddCardImage(PlayerImageSize.Small, UIImage);
                SetTextContent(UINumber, awake.ResourceName);
                UINumberObj.SetActive(true);
                break;

            case ResourceItemType.CONSUME:
                StoreItem store = Item as StoreItem;
                // Consumables use the store image folder keyed by Icon, and the label is shown
                // only when Mount is above zero.
                SetTexture(UIImage, string.Format("images/items/store/store{0}.png", store.Icon), (int)TextureType.DataTexture);
                SetTextContent(UINumber, string.Format("X {0}", store.Mount));
                UINumberObj.SetActive(store.Mount > 0);
                break;

            case ResourceItemType.TOKEN:
                TokenItem token = Item as TokenItem;
                // Tokens key the image by ItemID.
                SetTexture(UIImage, string.Format("images/items/item_{0}_{1}.png", (int)token.ResourceType, token.ItemID), (int)TextureType.DataTexture);
                SetTextContent(UINumber, string.Format("X {0}", token.Count));
                UINumberObj.SetActive(true);
			    break;


            case ResourceItemType.GOLD:
            case ResourceItemType.MONEY:
            case ResourceItemType.STAMINA:
            case ResourceItemType.STAMINA_EXTRA_TIME:
            case ResourceItemType.EXP:
            case ResourceItemType.CROSS_KEY:
            case ResourceItemType.SEAL_EXTRA_TIME:
            case ResourceItemType.FRIEND_STONE:
            case ResourceItemType.INTERNAL:
            case ResourceItemType.INTERNAL_EXTRA_TIME:
            case ResourceItemType.EVENT_KEY:
            case ResourceItemType.CARD_SLOT:
            case ResourceItemType.ROB_POINT:
            case ResourceItemType.ROB_POINT_EXTRA_TIME:
                // These kinds have one image per type, so the path carries no item id, for example
                // item_T.png.
                SetTexture(UIImage, string.Format("images/items/item_{0}.png", (int)Item.ResourceType), (int)TextureType.DataTexture);
                // These kinds read Count straight from Item, without a cast.
                SetTextContent(UINumber, string.Format("X {0}", Item.Count));
                UINumberObj.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// 清空UI資訊
    /// </summary>
    protected override void ClearUIInfo()
    {
        base.ClearUIInfo();
        // Releases the texture set in InitialUIInfo after the base cleanup.
        ClearTexture(UIImage);
    }

    /// <summary>
    /// 隱藏數量
    /// </summary>
    public override void HideCount()
    {
        // Hides the whole count object, not just the text.
        UINumberObj.SetActive(false);
    }

}
