/*
 * Rumor list window opened on the current canvas. When RumorUpdate is set, init requests fresh
 * rumor data from the server; otherwise it reuses the list cached in the shared jigsaw UI data.
 * SetItemCount drops expired entries, then either shows the list with its row count or destroys
 * the window and shows a message. The scroll view calls SetItemBox for each row to fill it from
 * that same shared list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Common.Settings;
using Common.Data;
using Assets.Common.Scripts.Datas.UIData;
using Engine.Net;
using Engine.Datas;

public class JigsawRumorUI : MonoBehaviour {

	[HeavyDutyInspector.Comment("選單物件", (HeavyDutyInspector.CommentType.Info))]
	public UnityEngine.UI.ScrollRectV2_Resource LayoutGroup;

	public static GameObject addObject() {
		GameObject goParent = MainControl.NowCanvas;
		GameObject goresource = Resources.Load ("Jigsaw/Prefab/JigsawRumorUI", typeof(GameObject)) as GameObject;
		GameObject go = goParent.ExAddChild (goresource);
		go.transform.GetComponent<JigsawRumorUI> ().init ();
		return go;
	}

	private void init () {
		// Stays hidden until SetItemCount decides there is something to show.
		this.gameObject.SetActive (false);
		if (JgUIData.RumorUpdate) {
			CoroutineV2.Single (GetRumorInfo()).Start (this);
		}
		else { 
			SetItemCount ();
		}
	}

	private void SetItemCount () {
		List<RumorData> removeList = new List<RumorData> ();
		foreach (var item in JgUIData.RumorList) {
			// A negative ActivityTotalSecs marks an ended rumor. Matches are collected and removed
			// afterwards, because removing items while foreach walks the list would throw.
			if (item.ActivityTotalSecs < 0) {
				removeList.Add (item);
			}
		}
		foreach (var data in removeList) {
			JgUIData.RumorList.Remove (data);
		}
		if (JgUIData.RumorList.Count == 0) {
			Destroy (this.gameObject);
			CommonMessage.createOkUI (PBSettingsV3.String [1871].Msg, null, string.Empty, string.Empty);
		} else {
			this.gameObject.SetActive (true);
			LayoutGroup.itemCount = JgUIData.RumorList.Count;
		}
	}

	public void SetItemBox (int index, GameObject go) {
		if (JgUIData.RumorList == null) return;
		// index must fall within RumorList, which holds because itemCount was set from
		// RumorList.Count.
		go.GetComponent<JigsawRumorInfo> ().SetRumorData (JgUIData.RumorList [index]);
	}

	public void OnClose () {
		// Stops GetRumorInfo if it is still waiting, so it cannot act on a destroyed window.
		CoroutineV2.StopCoroutinesBy (this, true);
		Destroy (this.gameObject);
	}

	/** 地圖UI資料 */
	private JigsawUIData JgUIData {
		get {
			return PBDatas.UIDatas.UI(SID.JigsawController) as JigsawUIData;
		}
	}

	public System.Collections.IEnumerator GetRumorInfo() {
		DebugEx.Log ("SendRID79 : 取得活動傳聞資訊");
		var req = new RID79Request ();
		yield return NetManager.Send(req);
		// If the result check fails, nothing below runs and the window stays inactive.
		if (req.IsResultCorrect ()) {
			if (req.Status == 0) {
				JgUIData.RumorUpdate = false;
				var data = req.Result;
				JgUIData.RumorList.Clear ();
				foreach (var item in data) {
					var ruJson = item.Value;
					// Each result value is an array whose first element is a jigsaw id and whose
					// second element is passed to RumorData as a double. Each entry in that
					// jigsaw's RumorSet becomes one RumorData sharing both values, so a jigsaw
					// with two set entries yields two rows.
					int jgId = (int)ruJson [0];
					var ruSet = PBSettingsV3.ActSea.Rumor [jgId].RumorSet;
					foreach (var value in ruSet) {
						RumorData ruData = new RumorData ((int)value.Value, (double)ruJson [1], jgId);
						JgUIData.RumorList.Add (ruData);
					}
				}
				SetItemCount ();
			}
			else {
				// Any non-zero status shows string 1871 and closes the window. Status 11 also sets
				// the item count to zero first.
				int error = 1871;
				switch (req.Status) {
				case 11:
					LayoutGroup.itemCount = 0;
					break;
				default:
					break;
				}
				Destroy (this.gameObject);
				CommonMessage.createOkUI (PBSettingsV3.String [error].Msg, null, string.Empty, string.Empty);
			}
		}
	}
}
