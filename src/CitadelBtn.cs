/*
 * Shows or locks the citadel entry depending on whether the user's level has reached the citadel
 * unlock level. On enable, and only while connected, updateUI applies the lock: on the map
 * controller the button is hidden until unlocked, while on the fight menu it stays visible but
 * non-interactable with the lock icon shown. The lock icon's label always gets the citadel lock
 * title.
 */
using UnityEngine;
using UnityEngine.UI;
using static Common.Data.PBDatas;

public class CitadelBtn  : MonoBehaviour {
	[HeavyDutyInspector.Comment("鎖頭", HeavyDutyInspector.CommentType.Info)]
	public GameObject LockIcon;
	[HeavyDutyInspector.Comment("防禦編組入口", HeavyDutyInspector.CommentType.Info)]
	public Button CrossBtn;
	public SID SIDType;
	void OnEnable() {
		// While offline nothing is updated, so the button keeps its previous state.
		if(!Engine.Net.NetManager.IsConnectToServer()) {
			return;
		}
		updateUI();

	}

	public static float LockLV => Common.Data.PBDatas.UpdateData.GetLockLevel(Common.Data.UpdateData.LockSystemType.Citadel);
	/// <summary>
	/// Unlocked once the level equals or exceeds the lock level, so a lock level of 10 opens at
	/// level 10.
	/// </summary>
	public static bool UnLockYet => Common.Data.PBDatas.UserData.Level >= LockLV;

	void updateUI() {
		if (SIDType == SID.MapController) {
			if (CrossBtn) {
				CrossBtn.gameObject.SetActive(UnLockYet);
			}
		} else if (SIDType == SID.FightMenuController) {
			if (CrossBtn) {
				CrossBtn.interactable = UnLockYet;
			}

			if (LockIcon) {
				LockIcon.SetActive(!UnLockYet);
			}
		}
		if (LockIcon) {
			LockIcon.GetComponentInChildren<Text>(true).text = Common.Data.PBDatas.UpdateData.GetLockTitle(Common.Data.UpdateData.LockSystemType.Citadel);
		}
	}

	void OnDisable() {
		
	}



}
