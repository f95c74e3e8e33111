/*
 * Shows the puzzle-cleared prefab on the current canvas and plays the completion sound on init.
 * OnComplete destroys the object and then runs the optional callback.
 */
using UnityEngine;

public class JigsawPuzzlesCleared : MonoBehaviour {

	private System.Action _callBack;

	public static GameObject addObject(System.Action callback = null) {
		GameObject goParent = MainControl.NowCanvas;
		GameObject goresource = Resources.Load ("Jigsaw/Prefab/JigsawPuzzlesCleared", typeof(GameObject)) as GameObject;
		GameObject go = goParent.ExAddChild (goresource);
		go.transform.GetComponent<JigsawPuzzlesCleared> ().init (callback);
		return go;
	}

	private void init(System.Action callback) {
		Common.Audio.PBAudio.Play(AudioID.JigsawComplete);
		_callBack = callback;
	}

	public void OnComplete () {
		// Unity defers Destroy to the end of the frame, so the callback below still runs on a live
		// object.
		Destroy (this.gameObject);
		if (_callBack != null) {
			_callBack ();
		}
	}
}
