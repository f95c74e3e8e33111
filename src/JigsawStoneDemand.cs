/*
 * Shows how many of a light stone item a step needs, along with the item's image. init casts the
 * given item to LightStoneItemBase, so any other IResourceItem throws InvalidCastException there.
 * UpdateNum can be called again to refresh the text after the player's stock changes.
 */
using UnityEngine;
using Common.Data;
using Common.Settings;
using Common.MaterialItem;

public class JigsawStoneDemand : MonoBehaviour {

	[HeavyDutyInspector.Comment("炬光石數量", (HeavyDutyInspector.CommentType.Info))]
	public UnityEngine.UI.Text NumText;
	[HeavyDutyInspector.Comment("寶物圖片", (HeavyDutyInspector.CommentType.Info))]
	public UnityEngine.UI.RawImage ItemImg;

	LightStoneItemBase _lightStone;

	public static GameObject addObject(GameObject parent, IResourceItem item) {
		GameObject goParent = parent;
		GameObject goresource = Resources.Load ("Jigsaw/Prefab/JigsawStoneDemand", typeof(GameObject)) as GameObject;
		GameObject go = goParent.ExAddChild (goresource);
		go.transform.GetComponent<JigsawStoneDemand> ().init (parent, item);
		return go;
	}

	private void init(GameObject parent, IResourceItem item) {
		_lightStone = (LightStoneItemBase)item;
		UpdateNum ();
		ItemImg.ExSetTexture (_lightStone.Path, 1, Engine.Datas.StorageType.WeakSave, null);
	}

	public void UpdateNum () {
		// Uses string 1876 when the required Number exceeds the owned count and 1875 otherwise.
		// For example, needing 5 with 3 owned picks 1876. The required number is then combined
		// into the chosen string.
		int idString = _lightStone.Number > PBDatas.UserData.GetLightStoneItemNum (_lightStone.Id) ? 1876 : 1875;
		NumText.text = PBSettingsV3.String [idString].Msg.ExCombineString (_lightStone.Number.ToString ());
	}

}
