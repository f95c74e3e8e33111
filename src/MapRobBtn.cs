using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;
using Common.Data;

/// <summary>
/// 地圖上的掠奪按鈕: locked until the player reaches the LevelUnlock level of LockSystemType.Rob.
/// </summary>
public class MapRobBtn : MonoBehaviour
{
    [Comment("鎖頭", CommentType.Info)]
    public GameObject LockIcon;

    [Comment("掠奪入口", CommentType.Info)]
    public Button Btn;

    public static float LockLV
    {
        get { return PBDatas.UpdateData.GetLockLevel(UpdateData.LockSystemType.Rob); }
    }

    public static bool UnLockYet
    {
        get { return PBDatas.UserData.Level >= LockLV; }
    }

    private void OnEnable()
    {
        if (!Engine.Net.NetManager.IsConnectToServer())
        {
            return;
        }

        if (Btn)
        {
            Btn.interactable = UnLockYet;
        }

        if (LockIcon)
        {
            LockIcon.SetActive(!UnLockYet);
            LockIcon.GetComponentInChildren<Text>().text = PBDatas.UpdateData.GetLockTitle(UpdateData.LockSystemType.Rob);
        }
    }
}
