/*
 * Plays the reveal of one drawn card within a sequence and hands control on by calling a callback
 * with the next index. PlayOpenCard stores the card, attaches its small card image, shows the NEW
 * marker and starts the "OpenCard" animation; EndAndCallNext then removes the Animator and the
 * effect children, and either shows DrawOneCardPanel for a new hero or adds the card to resources
 * here before advancing. Once Finish is set by the owner, a long press opens the big card view.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Players;
using static Common.Data.PBDatas;
using Common.Data;
using HeavyDutyInspector;

public class CardPackOpenCardObj : MonoBehaviour {
	private int _nowIndex;
	private System.Action<int> _nextCard;
	public bool Finish{get;set;}
	private PlayerDB _player;
	private GameObject _cardObj;
	private bool _newCard;
	private IResourceItem _cards;
	[CommentAttribute("新卡顯示ICON NEW", CommentType.Info)]
	public GameObject _newObj;
	
	public void PlayOpenCard (int index, IResourceItem cards, bool newCard, System.Action<int> callBack) {
		Finish = false;
		_nowIndex = index;
		_nextCard = callBack;
		_cards = cards;
		// The item must be a PlayerDB; this cast throws for any other resource type.
		_player = (PlayerDB)_cards;
		_newCard = newCard;
		_cardObj = gameObject.transform.FindChild("Card").gameObject;
		GameObject small_card = _cardObj.transform.FindChild("SmallCardPosition").gameObject;
		_player.AddSmallCardObj(small_card);
		_newObj.SetActive(newCard);
		gameObject.GetComponent<Animator>().Play("OpenCard");
	}
	
	public void EndAndCallNext() {
		Destroy(gameObject.GetComponent<Animator>());
		GameObject light = _cardObj.transform.FindChild("Light").gameObject;
		GameObject shining = transform.FindChild("Img_shining").gameObject;
		GameObject cardBack = transform.FindChild("CardBack").gameObject;
		if(light != null) {
			Destroy(light);
		}
		if(shining != null) {
			Destroy(shining);
		}
		if(cardBack != null) {
			Destroy(cardBack);
		}
		// New heroes go through DrawOneCardPanel, which adds the card to resources itself when it
		// is not yet owned and later runs GoToNextStep through the big card view; every other card
		// is added here and the sequence advances at once.
		if(_newCard && _player.Kind == PlayerKind.HERO) {
			//卡包處理數量
			DrawOneCardPanel.Show(_cards, new object[]{new System.Action(GoToNextStep)});
		}
		else {
			_cards.AddToResource();
			GoToNextStep();
		}
	}
	
	public void GoToNextStep() {
		// The owner's callback receives the index after this card's, so a panel can chain the
		// reveals 0, 1, 2 and so on.
		_nowIndex+=1;
		_nextCard(_nowIndex);
	}
	
	public void LongPress() {
		// Ignored until the owner marks the whole sequence finished.
		if(Finish == true) {
			_player.AddBigCardObj(MainControl.NowCanvas);
		}
	}
}
