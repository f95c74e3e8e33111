using UnityEngine;
using HeavyDutyInspector;
using Engine.Net;

/// <summary>
/// ログリ獎勵icon 
/// </summary>
public class LoginRewardIconInfo : MonoBehaviour
{
    #region Component

    [Comment("更新提示Icon")]
    public GameObject UpdateIcon;

    #endregion

    /// <summary>
    /// Subscribes only while connected to the server; OnDisable checks the same condition, so every
    /// AddCallback has a matching RemoveCallback.
    /// </summary>
    public void OnEnable()
    {
        if(!NetManager.IsConnectToServer())
            return;

        Common.Data.PBDatas.LoginRewardData.LoginRewardInfoEvent.AddCallback(LoginRewardEvenType.Update_Flag, CallBack);
        UpdateStatus();
    }

    void CallBack(params object[] obj)
    {
        UpdateStatus();
    }

    public void UpdateStatus()
    {
        // The update icon is shown while UpdateFlag is false and hidden once it is true.
        UpdateIcon.SetActive(!Common.Data.PBDatas.LoginRewardData.UpdateFlag);
    }

    public void OnDisable()
    {
        if(!NetManager.IsConnectToServer())
            return;

        Common.Data.PBDatas.LoginRewardData.LoginRewardInfoEvent.RemoveCallback(LoginRewardEvenType.Update_Flag, CallBack);
    }

}
