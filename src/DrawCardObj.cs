/*
 * One card slot in the draw results. PlayOpenPlayerCard and PlayOpenItem, or SkipPlayerPlay and
 * SkipItemPlay when skipping, record the index and resource, set the card back and activate the
 * object. Player cards choose their card back by star. The skip methods play the "DrawCardSkip"
 * animation with a click right away, while PlayShowObj later plays "DrawCardOpen" with a delayed
 * click. ShowBig passes the card to the showcase, which sets Finish through its callback, and only
 * then can a long press open the player's big card.
 */
using System.Collections.Generic;
using System.Collections;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;
using Common.Players;

public class DrawCardObj : MonoBehaviour
{
    [Comment("卡背", CommentType.Info)]
    public Image CardPack;

    [Comment("卡面", CommentType.Info)]
    public GameObject CardObj;

    [Comment("New", CommentType.Info)]
    public GameObject NewIcon;

    private bool _newCard;

    private int _nowIndex;
    private IResourceItem _cards;
    private PlayerDB _player = null;
    public bool Finish { get; set; }
    public void EndAndCallNext()
    {

    }

    public void PlayOpenPlayerCard(int index, IResourceItem cards, bool newCard = false)
    {
        _newCard = newCard;
        NewIcon.SetActive(false);
        _nowIndex = index;
        // Each setup call resets Finish, so LongPress stays inactive until the showcase callback
        // runs again.
        Finish = false;
        _cards = cards;
        // The resource must be a PlayerDB; any other IResourceItem makes this cast throw
        // InvalidCastException.
        _player = (PlayerDB)(_cards);
        // The previous small card is removed before the new one is added, and its lock icon is
        // hidden because this is a freshly drawn card.
        CardObj.ExRemoveAllChildren();
        var obj = _player.AddSmallCardObj(CardObj);
        obj.GetComponent <PlayerSmallCardV2>().LockIcon.SetActive(false);
        MainControl.Instance.SourceManager.CardPackIconSetting.SetCardPack(CardPack, _player.Star);
        gameObject.SetActive(true);        
        // The New marker follows the flag immediately, with no delay.
        NewIcon.SetActive(newCard);       
    }
    private IEnumerator ShowNew(bool newCard)
    {
        yield return new WaitForSeconds(0.4f);
        NewIcon.SetActive(newCard);
    }

    public void PlayOpenItem(int index, IResourceItem cards)
    {
        NewIcon.SetActive(false);
        _nowIndex = index;
        Finish = false;
        _cards = cards;
        // Clearing the player makes LongPress ignore item cards.
        _player = null;
        cards.AddSmallCardObj(CardObj);
        MainControl.Instance.SourceManager.CardPackIconSetting.SetItemPack(CardPack);
        gameObject.SetActive(true);

    }

    public void SkipPlayerPlay(int index, IResourceItem cards)
    {
        _nowIndex = index;
        Finish = false;
        _cards = cards;
        // As in PlayOpenPlayerCard, a non-PlayerDB resource throws here. The star chosen for the
        // card back comes from this cast.
        _player = (PlayerDB) _cards;
        MainControl.Instance.SourceManager.CardPackIconSetting.SetCardPack(CardPack, _player.Star);
        gameObject.SetActive(true);
        gameObject.GetComponentInChildren<Animator>().Play("DrawCardSkip");
        Common.Audio.PBAudio.Play(AudioID.Click2);
    }
    public void SkipItemPlay(int index, IResourceItem cards)
    {
        NewIcon.SetActive(false);
        _nowIndex = index;
        Finish = false;
        _cards = cards;
        MainControl.Instance.SourceManager.CardPackIconSetting.SetItemPack(CardPack);
        gameObject.SetActive(true);
        gameObject.GetComponentInChildren<Animator>().Play("DrawCardSkip");
        Common.Audio.PBAudio.Play(AudioID.Click2);
    }
    private IEnumerator PlayOpenCardAudio()
    {
        // The click lands 0.2 seconds after the open animation starts.
        yield return new WaitForSeconds(0.2f);
        Common.Audio.PBAudio.Play(AudioID.Click2);
    }
    public void PlayShowObj()
    {
        gameObject.GetComponentInChildren<Animator>().Play("DrawCardOpen");
        StartCoroutine(PlayOpenCardAudio());
    }

    public void ShowBig(DrawCardShowUp heroShowUp, IResourceItem cards,bool isNew)
    {        
        // The showcase receives the card, its new flag and the callback that marks this slot
        // finished.
        heroShowUp.ShowHero(cards, isNew, FInishCallBackFromBigCard);
    }

    private void FInishCallBackFromBigCard()
    {
        Finish = true;
    }

    public void LongPress()
    {
        if (_player == null) return;
        // A big card opens only for player cards whose showcase has called back.
        if (Finish) _player.AddBigCardObj(MainControl.NowCanvas);
    }
}
