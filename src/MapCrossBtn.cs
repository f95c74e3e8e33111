using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;
using Common.Data;

/// <summary>
/// 地圖上的跨服按鈕: locked until the player reaches the LevelUnlock level of LockSystemType.Cross.
/// </summary>
public class MapCrossBtn : MonoBehaviour
{
    [Comment("鎖頭", CommentType.Info)]
    public GameObject LockIcon;

    [Comment("跨服入口", CommentType.Info)]
    public Button Btn;

    public static float LockLV
    {
        get { return PBDatas.UpdateData.GetLockLevel(UpdateData.LockSystemType.Cross); }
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
            LockIcon.GetComponentInChildren<Text>().text = PBDatas.UpdateData.GetLockTitle(UpdateData.LockSystemType.Cross);
        }
    }
}
