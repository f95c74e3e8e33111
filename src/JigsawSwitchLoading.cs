/*
 * Loading screen for switching jigsaw maps. init resets the progress display and shows the hero
 * card for the current degree. It also starts a repeating timer that cycles tip strings in
 * shuffled order, registers startCallBack and OnClose with the animator, and plays its start
 * motion. Callers set LoadDataNum and report progress through SetNowProgress. At 100 percent it
 * waits out the tweens and sends CloseJigsawLoading upward. CloseLoading stops the tip timer and
 * plays the end motion, and OnClose destroys the object.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using Common.Players;
using Common.Settings;
using Common.Data;
using Assets.Common.Scripts.Datas.UIData;
using System.Collections.Generic;
using DG.Tweening;

public class JigsawSwitchLoading : MonoBehaviour {

	[HeavyDutyInspector.Comment("卡片圖式", (HeavyDutyInspector.CommentType.Info))]
	public UnityEngine.UI.RawImage UIImage;
	[HeavyDutyInspector.Comment("文字", (HeavyDutyInspector.CommentType.Info))]
	public UnityEngine.UI.Text TitleTxt;
	[HeavyDutyInspector.Comment("動態控制器", (HeavyDutyInspector.CommentType.Info))]
	public JgLoadingAnimator LoadAnimator;

	[HeavyDutyInspector.Comment("Loading 進度文字", (HeavyDutyInspector.CommentType.Info))]
	public UnityEngine.UI.Text LoadProgress;
	[HeavyDutyInspector.Comment("Loading Bar", (HeavyDutyInspector.CommentType.Info))]
	public UnityEngine.UI.Image LoadProgressBar;

	List<int> _strLists;
	int _degreeId;
	int _order;

	[HideInInspector]
	public int LoadDataNum;

	public static GameObject addObject(GameObject parent, int mapId, System.Action startCallBack) {
		GameObject goParent = parent;
		GameObject goresource = Resources.Load ("Jigsaw/Prefab/JigsawSwitchLoading", typeof(GameObject)) as GameObject;
		GameObject go = goParent.ExAddChild (goresource);
		go.transform.GetComponent<JigsawSwitchLoading> ().init (mapId, startCallBack);
		return go;
	}

	private void init (int mapId, System.Action startCallBack) {
		//設定進度條數值與文字
		LoadProgress.text = "0 %";
		LoadProgressBar.fillAmount = 0;

		// _degreeId must be set before StrLists is first read, because the string range depends on
		// it.
		_degreeId = (int)JigsawController.JgUIData.Degree;
		// Starting _order at the list length makes the first Order read return the last index.
		_order = StrLists.Count;
		int heroId = PBSettingsV3.Map.MapDregree [_degreeId].HeroId;
		PlayerBase player = new PlayerBase (heroId);
		player.AddCardImage (PlayerImageSize.Big, UIImage);
		SetTextTimer ();
		showStr ();
		LoadAnimator.SetCallBack (startCallBack, OnClose);
		LoadAnimator.PlayStart ();
	}
		
	/** 設定文字計時器 */
	private void SetTextTimer () {
		// Removes any earlier timer for this object so init never leaves two running.
		TimerEx.RemoveTimer (this);
		TimerEx.OnTimer (this, IntervalTime, (x) => {
			showStr ();
		});
	}

	private List<int> StrLists {

		get {
			if (this._strLists == null) {
				// The entry at _degreeId+10 is JSON holding a first and a last string id. For
				// example, [30, 34] gives count 5 and a shuffled list of ids 30 to 34.
				var json = Json.Parse (PBSettingsV3.Map.StringCommon [_degreeId+10].Msg);
				int count = (int)json [1] - (int)json [0] + 1;
				this._strLists = GetRandomList((int)json[0], count);
			}
			return this._strLists;
		}
	}

	/// <summary>
	/// Each read steps _order down by one and wraps to the last index after 0. With 5 ids it yields
	/// 4, 3, 2, 1, 0, 4, and so on. Because reading changes state, read it once per shown string.
	/// </summary>
	private int Order {
		get {
			int nextOrder = _order - 1;
			if (nextOrder == -1) {
				_order = StrLists.Count - 1;
			}
			else {
				_order = nextOrder;
			}
			return _order;
		}
	}

	private void showStr() {
		int id = StrLists [Order];
		if (TitleTxt) {
			TitleTxt.text = PBSettingsV3.Map.StringCommon[id].Msg;
		}
	}

	private float IntervalTime {
		get {
			// Reads the interval from config string 20 on every access. Text that is not a valid
			// Int16 throws.
			return System.Convert.ToInt16 (PBSettingsV3.Map.StringCommon [20].Msg);
		}
	}

	/** 取消計時 */
	private void ClearTimer () {
		TimerEx.RemoveTimer (this);
	}
	public void CloseLoading() {
		ClearTimer ();
		LoadAnimator.PlayEnd ();
	}
	public void OnClose () {
		Destroy (this.gameObject);
	}

	void OnDisable () {
		// Stops the pending close coroutine if the object is disabled before it fires.
		CoroutineV2.StopCoroutinesBy (this, true);
	}

	/// <summary>
	/// start 起始數字、 count數量起算
	/// </summary>
	/// <param name="start">Start.</param>
	/// <param name="count">Count.</param>
	public List<int> GetRandomList(int start, int count){
		// Seeding from a new Guid's hash gives a different order on each call, even for calls made
		// close together.
		System.Random rand = new System.Random (System.Guid.NewGuid().GetHashCode());
		var nums = new List<int>(Enumerable.Range(start, count));
		// Sorting by a random key for each element shuffles the range.
		nums = nums.OrderBy(o => rand.Next()).ToList();
		return nums;
	}

	public void SetNowProgress(int loadingCount) {
		float tFillBefore = LoadProgressBar.fillAmount;
		// Starts from the bar's current fill so the next tween continues from what is already
		// shown.
		int tIntLoadBefore = (int) (tFillBefore * 100);
		// Whole percent of loadingCount over LoadDataNum; for example, 3 of 8 gives 37.
		// LoadDataNum must be set above zero before the first call.
		int tLoadProgress = (int) (((float)loadingCount / (float)LoadDataNum) * 100);
		SetLoadProgress (tIntLoadBefore, tLoadProgress);
	}

	public void SetLoadProgress(int before, int progress) {
		// set DOTween to animate text and number
		DOVirtual.Float ((float)before, (float)progress, 0.5f, (x) => {
			LoadProgress.text = ((int)x).ToString () + " %";
		});
		DOVirtual.Float ((float)before, (float)progress, 0.5f, (x) => {
			// The bar uses the truncated integer, so it moves in the same 1 percent steps as the
			// label.
			LoadProgressBar.fillAmount = (int)x / 100f;
		});
		// The 0.6 second wait in AfterMotionCloseLoading outlasts these 0.5 second tweens, so both
		// reach full before the close message is sent.
		if (progress >= 100) CoroutineV2.Single (AfterMotionCloseLoading ()).Start (this);
	}

	private System.Collections.IEnumerator AfterMotionCloseLoading () {
		yield return new WaitForSeconds (0.6f);
		// DontRequireReceiver avoids an error when no parent handles the message.
		SendMessageUpwards ("CloseJigsawLoading", SendMessageOptions.DontRequireReceiver);
	}
}
