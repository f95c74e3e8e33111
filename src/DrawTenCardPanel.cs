/*
 * Runs the ten-card reveal. Show adds the prefab under the current canvas and stores the drawn
 * items with the confirm button hidden. StartOpenCard starts at index 0, and each
 * CardPackOpenCardObj calls OpenCard back with the next index when its reveal ends. At index 10
 * the confirm button appears and every card is marked Finish, which turns on long press for the
 * big card view.
 */
using UnityEngine;
using UnityEngine.UI;
using static Common.Data.PBDatas;
using Common.Players;
using HeavyDutyInspector;

public class DrawTenCardPanel : MonoBehaviour {
	[CommentAttribute("十張卡牌", CommentType.Info)]
	public IResourceItem[] Cards;
	[CommentAttribute("十張卡牌", CommentType.Info)]
	public CardPackOpenCardObj[] CardsObj;
	[CommentAttribute("確認按鈕", CommentType.Info)]
	public GameObject ConfirmBtn;

	public static GameObject Show(IResourceItem[] cards) {
		GameObject prefab = Resources.Load("CardPack/Prefab/DrawTenCardPanel") as GameObject;
		GameObject go = MainControl.NowCanvas.ExAddChild(prefab);
		go.transform.FindChild("PopPanel").GetComponent<DrawTenCardPanel>().init(cards);
		return go;
	}

	private void init(IResourceItem[] cards) {
		Cards = cards;
		ConfirmBtn.SetActive(false);
	}

	public void OnCloseBigCard(object[] param = null) {
	}

	public void StartOpenCard() {
		OpenCard(0);
	}

	public void OpenCard(int index) {
		// The count is fixed at ten, so Cards and CardsObj need at least ten entries each.
		if(index >= 10) {
			ConfirmBtn.SetActive(true);
			foreach(CardPackOpenCardObj cardO in CardsObj) {
				cardO.Finish = true;
			}
			return;
		}
		// Each item must be a PlayerDB; newness is checked by CardId before the card object
		// processes it.
		int cardId = ((PlayerDB)Cards[index]).CardId;
		bool newCard = BookData.IsNewCard(cardId);
		CardsObj[index].PlayOpenCard(index, Cards[index], newCard, OpenCard);
	}

	public void OnClickConfirm() {
		// Removes the whole prefab instance, whose root is the parent of PopPanel.
		Destroy(transform.parent.gameObject);
	}
}
