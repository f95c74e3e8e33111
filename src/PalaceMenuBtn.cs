/*
 * Each time it is enabled while connected, the palace menu entrance is locked or unlocked.
 * UnLockYet is true once UserData.Level is at least the PalaceMenu lock level. The button's
 * interactability and the lock icon follow that value, and the icon's text shows the PalaceMenu
 * lock title. Example: level 12 against lock level 15 keeps it locked.
 */
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;
using Engine.Net;
using Common.Data;
using static Common.Data.PBDatas;

public class PalaceMenuBtn : MonoBehaviour
{
    [Comment("鎖頭", CommentType.Info)]
    public GameObject LockIcon;
    [Comment("入口", CommentType.Info)]
    public Button Btn;

    void OnEnable()
    {
        if (!NetManager.IsConnectToServer()) { return; }
        updateUI();
    }

    public static float LockLV
    {
        get
        {
            return PBDatas.UpdateData.GetLockLevel(Common.Data.UpdateData.LockSystemType.PalaceMenu);
        }

    }

    public static bool UnLockYet
    {
        get
        {
            return (PBDatas.UserData.Level >= LockLV);
        }
    }

    private void updateUI()
    {
        if (Btn)
        {
            Btn.interactable = UnLockYet;
        }

        if (LockIcon)
        {
            LockIcon.SetActive(!UnLockYet);
            LockIcon.GetComponentInChildren<Text>(true).text = PBDatas.UpdateData.GetLockTitle(Common.Data.UpdateData.LockSystemType.PalaceMenu);
        }
    }
}
