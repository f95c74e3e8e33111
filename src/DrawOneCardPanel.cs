/*
 * Shows one drawn hero with big image, stars, name and attribute icon. Show adds the prefab under
 * the current canvas and initialises the component on its Content child. init adds the card to
 * resources when its pid is not yet in PlayerData.AllPIDs, then reads the player back from
 * PlayerData for display. Each UI part is filled only when its reference is set. SkipMotion opens
 * the big card view, passing it the callback from param[0], and destroys the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using static Common.Data.PBDatas;
using Common.Players;
using HeavyDutyInspector;

public class DrawOneCardPanel : MonoBehaviour {
	[CommentAttribute("資源數量顯示", CommentType.Info)]
	public RawImage BigCardImg;
	
	[CommentAttribute("星數", CommentType.Info)]
	public GameObject[] UIStar;
	
	[CommentAttribute("姓名", CommentType.Info)]
	public Text UIName;

	[CommentAttribute("屬性 (0水,1火,2木,3雷)", CommentType.Info)]
	public Image UIAttribute;
	public Sprite[] UIAttributeSource;

	private PlayerDB _info;
	GameObject Canvas;
	private object[] _param;

	public static GameObject Show(IResourceItem cards, object[] param = null) {
		GameObject prefab = Resources.Load("CardPack/Prefab/DrawOneCardPanel") as GameObject;
		GameObject go = MainControl.NowCanvas.ExAddChild(prefab);
		go.transform.FindChild("Content").GetComponent<DrawOneCardPanel>().init(cards, param);
		return go;
	}

	private void init(IResourceItem cards, object[] param = null) {
		var pid = ((PlayerDB) cards).PlayerId;
		var allCards = Json.Parse(PlayerData.AllPIDs);
		// The card is added only when its pid is not already a key of AllPIDs, so an owned card is
		// not added again here.
		if (!allCards.ContainsKey(pid))
		{
			cards.AddToResource();
		}
		_info = PlayerData.GetPlayerByPlayerId(((PlayerDB) cards).PlayerId);
		_param = param;
		if(BigCardImg != null) {
			_info.AddCardImage(PlayerImageSize.Big, BigCardImg);
		}
		if(UIStar.Length > 0) {
			SetStar();
		}
		if(UIName != null) {
			SetName();
		}
		if(UIAttribute != null) {
			SetAttribute();
		}
	}

	private void SetAttribute()
	{
		// Attribute values start at 1, so value 1 maps to sprite index 0.
		Sprite attribute = UIAttributeSource[(int)_info.Attribute - 1];
		UIAttribute.ExSetSprite(attribute);
	}
	
	public virtual void SetStar() {
		// A star count above the number of star objects logs an error and leaves every star as it
		// was.
		if(_info.Star > UIStar.Length) {
			DebugEx.LogError("星星不夠了 : ", _info.Star);
			return;
		}
		// Example: 3 stars with 5 objects turns on indices 0 to 2 and off indices 3 and 4.
		for(int i = 0; i < _info.Star; i++) {
			UIStar[i].SetActive(true);
		}
		for(int i = _info.Star; i < UIStar.Length; i++) {
			UIStar[i].SetActive(false);
		}
	}
	
	public void SetName(string format = "{0}") {
		UIName.text = _info.Name;
	}

	public void SkipMotion()
	{
		CreateBigCard();
		DestoryUI();
	}

	public void CreateBigCard() {
		// _param[0] must hold a System.Action, such as GoToNextStep from CardPackOpenCardObj; the
		// big card view receives it to continue the draw sequence.
		_info.AddBigCardObj(MainControl.NowCanvas, false, (System.Action)_param[0]);
	}

	public void DestoryUI() {
		// Destroys the parent, the root of the prefab instance, because this component sits on its
		// Content child.
		Destroy(transform.parent.gameObject);
	}
}
