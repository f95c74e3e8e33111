using UnityEngine;
using Common.Data;

/// <summary>
/// 地圖上的海域按鈕: locked until the player reaches the LevelUnlock level of LockSystemType.Sea.
/// </summary>
public class MapSeaBtn : MonoBehaviour
{
    public static float LockLV
    {
        get { return PBDatas.UpdateData.GetLockLevel(UpdateData.LockSystemType.Sea); }
    }

    public static bool UnLockYet
    {
        get { return PBDatas.UserData.Level >= LockLV; }
    }
}
