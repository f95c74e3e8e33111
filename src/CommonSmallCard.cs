/*
 * Extends the common item icon so that it shows a texture and an "X count" label. SOUL and BOOK
 * use a per-item image keyed by the item Id, and every other type uses one image per resource
 * type.
 */
using System;
using Common;
using Common.MaterialItem;
using Engine.Datas;
using Engine.Net;
using Engine.Utility;
using UnityEngine;
using UnityEngine.UI;

public class CommonSmallCard : CommonItemIcon
{
    protected override void InitialUIInfo()
    {
        //Base
        base.InitialUIInfo();
        //Check Type
        switch(Item.ResourceType)
        {
            // The cast relies on the SOUL mapping producing a SoulItemDB. The BOOK case below
            // relies on a BookItemDB in the same way.
            case ResourceItemType.SOUL:
                SoulItemDB soul = (SoulItemDB)Item; 
                SetTexture(UIImage, string.Format("images/items/item_{0}_{1}.png", (int)soul.ResourceType, soul.Id), 1);
                SetTextContent(UINumber, string.Format("X {0}", soul.Count));
                UINumberObj.SetActive(true);
                break;
            case ResourceItemType.BOOK:
                BookItemDB book = (BookItemDB)Item;
                SetTexture(UIImage, string.Format("images/items/item_{0}_{1}.png", (int)book.ResourceType, book.Id), 1);
                SetTextContent(UINumber, string.Format("X {0}", book.Count));
                UINumberObj.SetActive(true); 
                break;
            default:
                SetTexture(UIImage, string.Format("images/items/item_{0}", (int)Item.ResourceType), 1);
                SetTextContent(UINumber, string.Format("X {0}", Item.Count));
                UINumberObj.SetActive(true);
                break;
        }
    }
}
