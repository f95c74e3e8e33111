/*
 * Shows the remaining activity time of a jigsaw item and starts a flicker when time runs low.
 * SetTime subscribes to the item's activity timer for per-second ticks and for completion.
 * OnDisable unsubscribes, and OnEnable subscribes again using the stored item, so a hidden label
 * stops updating.
 */
using UnityEngine;
using Common.Settings;
using Common.MaterialItem;
using Common.Data;

public class JigsawTime : MonoBehaviour {
	[HeavyDutyInspector.Comment("時間顯示文字欄位", (HeavyDutyInspector.CommentType.Info))]
	public UnityEngine.UI.Text TimeTxt;

	private bool	_setMotion;
	private ITimer _timer;
	private JigSawItemDB _jgData;

	void OnEnable () {
		if (_jgData == null)
			return;
		SetTime (_jgData);
	}

	public void SetTime (JigSawItemDB jigsaw) {
		_jgData = jigsaw;
		_setMotion = false;
		this.gameObject.SetActive (true);
		// Detaches from the previous timer first, so switching items never leaves two handlers
		// writing the text.
		if (_timer != null) {
			_timer.RemoveEvent (ShowActivityTimer);
			_timer.RemoveEvent (ActivityTimeOut);
		}
		if (jigsaw.ActivityTimer != null) {
			_timer = jigsaw.ActivityTimer.On1Second(ShowActivityTimer).OnCompleted(ActivityTimeOut).Start(0);
		} 
	}
	/**
	 * 顯示活動離開時間
	 * */  
	void ShowActivityTimer(float time) {
		int secs = System.Convert.ToInt32 (time);
		// Zero seconds leaves the text unchanged. Under 86400 seconds ExFormatTime is used; longer
		// times use the day, hour and minute format.
		if (secs != 0) {
			SetTimerMotion (secs);
			string froMat = secs < 86400 ? secs.ExFormatTime () : secs.ExFormatTimeDDHHMM ();
			TimeTxt.text = PBSettingsV3.String[1684].Msg.ExCombineString (froMat);
		}
	}

	private void ActivityTimeOut (float time) {
		// On timeout the animator returns to Default and the label hides.
		this.gameObject.GetComponent<Animator> ().Play ("Default");
		_setMotion = false;
		this.gameObject.SetActive (false);
	}

	private void SetTimerMotion (int time) {
		// At 1800 seconds or less the flicker starts once. _setMotion stops it from restarting
		// every second until SetTime or the timeout clears it.
		if (time <= 1800 && !_setMotion) {
			_setMotion = true;
			this.gameObject.GetComponent<Animator> ().Play ("JigsawTextFlicker2");
		}
	}

	void OnDisable () {
		if (_timer != null) {
			_timer.RemoveEvent (ShowActivityTimer);
			_timer.RemoveEvent (ActivityTimeOut);
		}
	}
}
