/*
 * Fills one rumor list row by showing one of two dialogue layouts and passing the rumor data to
 * it.
 */
using UnityEngine;
using Common.Settings;

public class JigsawRumorInfo : MonoBehaviour {

	[HeavyDutyInspector.Comment("右邊傳聞", (HeavyDutyInspector.CommentType.Info))]
	public RumorDialogue DialogueR;
	[HeavyDutyInspector.Comment("左邊傳聞", (HeavyDutyInspector.CommentType.Info))]
	public RumorDialogue DialogueL;

	public void SetRumorData (RumorData data) {
		DialogueR.gameObject.SetActive (false);
		DialogueL.gameObject.SetActive (false);
		// A RumorSet Way of 1 picks the right dialogue, and any other value picks the left. Both
		// were hidden first, so a reused row never shows both.
		RumorDialogue dialogue = PBSettingsV3.ActSea.RumorSet [data.RumorID].Way != 1 ? DialogueL : DialogueR;
		dialogue.gameObject.SetActive (true);
		dialogue.SetInfo (data);
	}
}
