/*
 * Fills one rumor dialogue with the hero card, title and body from the rumor's RumorSet config.
 * Content id 1 is a live countdown whose text is rebuilt every second from the remaining time and
 * the jigsaw name. Any other id shows a fixed string from StringRumor.
 */
using UnityEngine;
using Common.Settings;
using Common.Players;

public class RumorDialogue : MonoBehaviour {

	[HeavyDutyInspector.Comment("標題", (HeavyDutyInspector.CommentType.Info))]
	public UnityEngine.UI.Text TitleTxt;
	[HeavyDutyInspector.Comment("內文", (HeavyDutyInspector.CommentType.Info))]
	public UnityEngine.UI.Text ContentTxt;
	[HeavyDutyInspector.Comment("角色", (HeavyDutyInspector.CommentType.Info))]
	public UnityEngine.UI.RawImage HeroImg;

	private ITimer _timer;

	RumorData _data;

	public void SetInfo (RumorData data) {
		_data = data;
		int id = data.RumorID;
		PlayerBase player = new PlayerBase (PBSettingsV3.ActSea.RumorSet [id].HeroId);
		player.AddCardImage (PlayerImageSize.Big, HeroImg);
		TitleTxt.text = PBSettingsV3.ActSea.RumorSet [id].Title;
		int contentId = PBSettingsV3.ActSea.RumorSet [id].Content;
		switch (contentId) {
		case 1:
			// A negative remaining time logs an error and returns before any timer starts, leaving
			// the body text unchanged.
			if (data.ActivityTotalSecs < 0) {
				DebugEx.LogError("傳聞時間錯誤!小於當前時間");
				return;
			}
			_timer = TimerEx.Countdown((float)data.ActivityTotalSecs).On1Second(UpdateTimeTxt).Start(0);
			break;
		default:
			ContentTxt.text = PBSettingsV3.ActSea.StringRumor [contentId].Msg;
			break;
		}
	}

	private void UpdateTimeTxt (float time) {
		int secs = System.Convert.ToInt32(time);
		string jgName = PBSettingsV3.Map.Jigsaw [_data.JigsawID].Name;
		// Each tick combines the formatted seconds and the jigsaw name into StringRumor 1.
		ContentTxt.text = PBSettingsV3.ActSea.StringRumor [1].Msg.ExCombineString (secs.ExFormatTime (), jgName);
	}

	void OnDisable () {
		// Detaches the tick handler so a disabled dialogue stops receiving text updates.
		if (_timer != null) {
			_timer.RemoveEvent (UpdateTimeTxt);
		}
	}
}
