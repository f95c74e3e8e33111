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

    private bool subscribed;

    /// <summary>
    /// Subscribes only while connected to the server; OnDisable removes the callback whenever it was added, so every
    /// AddCallback has a matching RemoveCallback.
    /// </summary>
    public void OnEnable()
    {
        if(!NetManager.IsConnectToServer())
            return;

        Common.Data.PBDatas.LoginRewardData.LoginRewardInfoEvent.AddCallback(LoginRewardEvenType.Update_Flag, CallBack);
        subscribed = true;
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
        if(!subscribed)
            return;

        Common.Data.PBDatas.LoginRewardData.LoginRewardInfoEvent.RemoveCallback(LoginRewardEvenType.Update_Flag, CallBack);
        subscribed = false;
    }

}
