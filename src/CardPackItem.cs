/*
 * Draws one row of a card pack's probability list: the entry's name, an optional chance display,
 * and a small icon for the resource. Cards get a small card with its effects cleared. Any other
 * resource gets an icon with its count hidden. A long press on a card row opens the big card view.
 */
using Common.Mall;
using Common.Players;
using Common.Resource;
using DG.Tweening;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

public class CardPackItem : MonoBehaviour
{
	[Comment("機率標題", CommentType.Info)]
    public Text titleTxt;
	[Comment("機率文字", CommentType.Info)]
	public Text infoTxt;
	[Comment("SmallCard Container", CommentType.Info)]
	public GameObject BoxCard;
	[Comment("機率顯示元件", CommentType.Info)]
	public GameObject ChanceObj;

    /// <summary>
    /// Stays null until SetItem runs, so OnLongPressUp does nothing before the row is filled.
    /// </summary>
    private ProbabilityFormStruct PStruct { get; set; }
    /// <summary>
    /// 傳入列表結構
    /// </summary>
    /// <param name="probabilityStruct"></param>
    public void SetItem(ProbabilityFormStruct probabilityStruct, bool showChance = false)
	{
        PStruct = probabilityStruct;

		// Rows are reused by the scroll view, so old icons are removed before the new one is
		// added.
		BoxCard.ExRemoveAllChildren ();
        
        infoTxt.text = probabilityStruct.ProbabilityName;
		ChanceObj.SetActive (showChance);

        if (probabilityStruct.ResourceItem.ResourceType == ResourceItemType.CARD)
        {
            // Both branches add the same small object. They differ only in how it is tidied: cards
            // lose their effects, other resources hide their count.
            GameObject obj = probabilityStruct.ResourceItem.AddSmallCardObj(BoxCard, null);
            PlayerSmallCardV2 playerCard = obj.GetComponent<PlayerSmallCardV2>();
            playerCard.ClearCardEffect();
        }   
        else
        {
            GameObject go = probabilityStruct.ResourceItem.AddSmallCardObj(BoxCard, null);
            BaseResourceObj rscrObj = go.GetComponent<BaseResourceObj>();
            rscrObj.HideCount();
        }
              
    }

    public void OnLongPressUp()
    {
        // Only card entries have a big view. For any other type the press is ignored.
        if (PStruct == null || PStruct.ResourceItem.ResourceType != ResourceItemType.CARD)
        {
            return;
        }

        PlayerBase cardData = (PlayerBase)PStruct.ResourceItem;
        cardData.AddBigCardObj(MainControl.NowCanvas);
    }
}
