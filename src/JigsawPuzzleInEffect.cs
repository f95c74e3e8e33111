/*
 * Plays an unlock effect for one jigsaw piece. addObject instantiates the prefab under a parent
 * and calls init, which adds children made from the parent's "Jigsaw/p{id}" piece and
 * "Line/line{id}" line, hides those originals and plays the unlock sound. When OnMotionComplete
 * runs, the originals are shown again, the optional callback fires, and the effect and any button
 * are destroyed. The originals stay hidden from init until OnMotionComplete, so the effect has to
 * reach that call.
 */
using UnityEngine;
using HeavyDutyInspector;

public class JigsawPuzzleInEffect : MonoBehaviour {

	[Comment("拼圖位置", (CommentType.Info))]
	public GameObject JgPos;
	[Comment("線的位置", (CommentType.Info))]
	public GameObject LinePos; 
	[Comment("灰階地圖位置", (CommentType.Info))]
	public GameObject GrayJgPos;

	private Transform _jsTrans;  //解鎖拼圖
	private Transform _lineTrans; //解鎖線
	private Transform _btn; //灰階拼圖

	private System.Action _callBack;

	public static GameObject addObject (GameObject parent, int id, System.Action callback = null) {
		GameObject goParent   = parent;
		GameObject goresource =  Resources.Load("Jigsaw/Prefab/JigsawPuzzleInEffect", typeof(GameObject)) as GameObject;
		GameObject go         = goParent.ExAddChild(goresource);
		go.transform.GetComponent<JigsawPuzzleInEffect> ().init (goParent, id, callback);
		return go;
	}

	private void init (GameObject parent, int id, System.Action callback) {
		_callBack = callback;
		// Clears earlier children so a repeated init leaves only this piece and this line in the
		// effect.
		JgPos.ExRemoveAllChildren ();
		LinePos.ExRemoveAllChildren ();

		_jsTrans = parent.transform.FindChild ("Jigsaw/p" + id);
		GameObject goJs = JgPos.ExAddChild (_jsTrans.gameObject);
		// Strips the click component from the added piece so the effect's piece only displays.
		Destroy (goJs.GetComponent<JigsawGrayClick> ());
		// _btn is found on the original piece, not the added one. A child built from it goes under
		// GrayJgPos, and OnMotionComplete later destroys the original button.
		_btn = _jsTrans.FindChild ("btn");
		if (_btn != null) {
			GrayJgPos.ExAddChild (_btn.gameObject);
		}
		if (goJs.transform.FindChild ("time") != null) Destroy (goJs.transform.FindChild ("time").gameObject);
		goJs.transform.localPosition = Vector3.zero;

		_lineTrans = parent.transform.FindChild ("Line/line" + id);
		GameObject goLine = LinePos.ExAddChild (_lineTrans.gameObject);
		goLine.transform.localPosition = Vector3.zero;

		// Moves the effect to the original piece's local position so it appears where that piece
		// sits.
		this.gameObject.transform.localPosition = _jsTrans.localPosition;
		// Hides the originals until OnMotionComplete makes them active again.
		setResStatus (false);
		Common.Audio.PBAudio.Play(AudioID.JigsawUnLock);
	}

	private void setResStatus (bool status) {
		_jsTrans.gameObject.SetActive (status);
		_lineTrans.gameObject.SetActive (status);
	}

	public void OnMotionComplete () {
		setResStatus (true);
		// The callback runs after the originals are visible again but before the button and the
		// effect are destroyed.
		if (_callBack != null) {
			_callBack ();
		}
		if (_btn != null) Destroy (_btn.gameObject);
		Destroy (this.gameObject);
	}
}
