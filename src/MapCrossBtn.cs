using UnityEngine;
using Common.Data;

/// <summary>
/// 地圖上的跨服按鈕: locked until the player reaches the LevelUnlock level of LockSystemType.Cross.
/// </summary>
public class MapCrossBtn : MonoBehaviour
{
    public static float LockLV
    {
        get { return PBDatas.UpdateData.GetLockLevel(UpdateData.LockSystemType.Cross); }
    }

    public static bool UnLockYet
    {
        get { return PBDatas.UserData.Level >= LockLV; }
    }
}
