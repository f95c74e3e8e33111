/*
 * Sets the Grant entry button and its lock icon from whether the user's level has reached the
 * Grant unlock level. The check runs each time the object is enabled, and only while connected.
 */
using Common.Data;
using Engine.Net;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;


public class GrantBtn : MonoBehaviour
{
    [Comment("鎖頭", CommentType.Info)] public GameObject LockIcon;

    [Comment("Grant入口", CommentType.Info)] public Button Btn;
    void OnEnable()
    {
        if (!NetManager.IsConnectToServer()) { return; }
        updateUI();
    }
    public static float LockLV
    {
        get
        {
            return PBDatas.UpdateData.GetLockLevel(UpdateData.LockSystemType.Grant);
        }
    }
    public static bool UnLockYet
    {
        get
        {
            return PBDatas.UserData.Level >= LockLV;
        }
    }
    void updateUI()
    {
        // The bool conversion of a Unity object is false for an unassigned or destroyed reference,
        // so either field may be left empty.
        if ((bool)Btn)
        {
            Btn.interactable = UnLockYet;
        }

        if ((bool)LockIcon)
        {
            LockIcon.SetActive(!UnLockYet);
            LockIcon.GetComponentInChildren<Text>(true).text = PBDatas.UpdateData.GetLockTitle(UpdateData.LockSystemType.Grant);
        }
    }
    void OnDisable()
    {
    }
}
