using UnityEngine;
using Common.Data;

/// <summary>
/// 地圖上的掠奪按鈕: locked until the player reaches the LevelUnlock level of LockSystemType.Rob.
/// </summary>
public class MapRobBtn : MonoBehaviour
{
    public static float LockLV
    {
        get { return PBDatas.UpdateData.GetLockLevel(UpdateData.LockSystemType.Rob); }
    }

    public static bool UnLockYet
    {
        get { return PBDatas.UserData.Level >= LockLV; }
    }
}
