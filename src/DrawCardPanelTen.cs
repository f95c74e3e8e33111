/*
 * Shows the ten-draw result screen. Show adds the prefab asynchronously, and init sets the cover,
 * adjusts the card layout and starts the reveal. Every entry is first prepared on its DrawCardObj
 * and added with AddToResource. PlayCardOpening then reveals the entries one after another and
 * pauses on new cards at or above a star threshold until their big view is closed. FinishFlag is
 * set only after the last entry, and Skip does nothing until then.
 */
using System.Collections;
using System.Collections.Generic;
using Common.Audio;
using Common.Data;
using static Common.Data.PBDatas;
using Common.Settings;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;
using UniLinq;

using Dialogue;
using Engine.Datas;
using DG.Tweening;

public class DrawCardPanelTen : MonoBehaviour
{
    [Comment("十張卡牌", CommentType.Info)]
    public DrawCardObj[] CardsObj;

    [Comment("光芒特效", CommentType.Info)]
    public GameObject LightEffect;

    [Comment("BG圖片", CommentType.Info)]
    public RawImage ImgCover;

    private IResourceItem[] Cards;


    private bool FinishFlag
    {
        get;
        set;
    }
    private bool SkipFlag
    {
        get;
        set;
    }

    public static void Show(IResourceItem[] cards)
    {
        var Card = Resources.Load("DrawCard/Prefab/DrawCardPanelTen", typeof(GameObject)) as GameObject;
        MainControl.NowCanvas.ExAddChildAsync(Card, go =>
        {
            var panel = go.transform.GetComponent<DrawCardPanelTen>();
            panel.init(cards);
        });

    }
    /// <summary>
    /// Cards are matched to CardsObj by index, so cards.Length must not exceed CardsObj.Length.
    /// With ten or fewer cards, slots 8 and 9 are moved to fixed positions.
    /// </summary>
    private void init(IResourceItem[] cards)
    {
        ImgCover.gameObject.SetActive(true);
        ImgCover.ExSetTexture("images/DrawCard/img04.jpg");
        Cards = cards;
        // 因為多兩張牌，後兩張要動一下
        if (cards.Length <= 10)
        {
            CardsObj[8].transform.localPosition = new Vector3(-129, -250, 1);
            CardsObj[9].transform.localPosition = new Vector3(131, -250, 1);
        }
        StartOpenCard();
    }

	/// <summary>
	/// 關掉大卡牌也要提示的條件
	/// </summary>
	public void OnCloseBigCard(object[] param = null)
	{ 
	}

    public void StartOpenCard()
    {
        CreadCardOpening();
    }

    private void CreadCardOpening()
    {
        var basicStar = (int)PBSettingsV3.Fixed[130].Value;
        for (var i = 0; i < Cards.Length; i++)
        {
            var obj = CardsObj[i];
            if (Cards[i].ResourceType == ResourceItemType.CARD)
            {
                var CardID = ((Common.Players.PlayerDB)Cards[i]).CardId;
                // Newness for each card is read before AddToResource is called on it.
                var IsNew = PBDatas.BookData.IsNewCard(CardID);

                obj.PlayOpenPlayerCard(i, Cards[i],IsNew);
            }
            else
            {
                obj.PlayOpenItem(i, Cards[i]);
            }

            //增加卡牌及物品至轉蛋屋物件中
            Cards[i].AddToResource();
        }
        StartCoroutine(PlayCardOpening());
    }

    private IEnumerator PlayCardOpening()
    {
        // Star threshold read from fixed setting 130. A card opens its big view only when its
        // NewIcon is active and its Star is at least this value.
        var basicStar = (int)PBSettingsV3.Fixed[130].Value;
        // Reveals one entry at a time. Cards wait 0.3 s, or 0.9 s and then WaitForClose when new
        // and at or above the threshold; items wait 0.3 s. With SkipFlag set, entries are finished
        // at once with no waiting.
        for (var i = 0; i < Cards.Length; i++)
        {
            var obj = CardsObj[i];
            if (Cards[i].ResourceType == ResourceItemType.CARD)
            {
                if (SkipFlag)
                {
                    obj.SkipPlayerPlay(i, Cards[i]);
                    obj.Finish = true;
                }
                else
                {
                    obj.PlayShowObj();
                    //如果是新的而且星星達到出大圖的標準，播轉蛋大圖動畫
                    if (obj.NewIcon.activeSelf && ((Common.Players.PlayerDB)Cards[i]).Star >= basicStar)
                    {
                        yield return new WaitForSeconds(0.9f);
                        yield return StartCoroutine(WaitForClose(obj, i, Cards[i]));
                    }
                    else
                    {
                        yield return new WaitForSeconds(0.3f);
                        obj.Finish = true;
                    }
                }
            }
            else
            {
                if (SkipFlag)
                {
                    obj.SkipItemPlay(i, Cards[i]);
                }
                else
                {
                    obj.PlayShowObj();
                    yield return new WaitForSeconds(0.3f);
                }
                obj.Finish = true;
            }
           
        }
        FinishFlag = true;
    }

    /// <summary>
    /// Opens an empty DrawCardShowUp and lets the DrawCardObj fill it through ShowBig. It then
    /// polls at the end of each frame until the card reports Finish, and waits a further 0.1 s.
    /// </summary>
    public IEnumerator WaitForClose(DrawCardObj item, int index, IResourceItem cards)
    {
		var obj = DrawCardShowUp.initialAndShow(gameObject, null, false, null,  DrawCardBg.None);
		var heroShowUp = obj.GetComponent<DrawCardShowUp>();
        item.ShowBig(heroShowUp, cards, true);
        do
        {
            yield return new WaitForEndOfFrame();
        }
        while (!item.Finish);
        yield return new WaitForSeconds(0.1f);
        yield break;
    }

    /// <summary>
    /// The last index marks every card finished instead of opening it. Other indexes replay that
    /// entry's opening; the entry is cast to PlayerDB, so it must be a card.
    /// </summary>
    public void OpenCard(int index)
    {
        if (index == Cards.Length - 1)
        { 
            foreach (var c in CardsObj)
                c.Finish = true;
            return;
        }
        var CardID = ((Common.Players.PlayerDB)Cards[index]).CardId;
        var IsNew = PBDatas.BookData.IsNewCard(CardID);

        CardsObj[index].PlayOpenPlayerCard(index, Cards[index],false);
    }

    public void OnClickConfirm()
    {
        // Destroys the parent object, not only this panel.
        Destroy(transform.parent.gameObject);
    }

    public void Skip()
    {
        // Closes only after PlayCardOpening has finished every entry; earlier calls do nothing.
        if (FinishFlag)
        {
            Destroy(gameObject);

            PBAudio.Play(AudioID.BG_Market);
        }
    }
}
