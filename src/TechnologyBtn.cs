/*
 * Gates the technology entry button by player level. Each time the object is enabled while
 * connected, updateUI compares the user level to the Tec lock level and sets the button and lock
 * icon to match.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Assets.Common.Scripts.Stage;
using Common.Settings;
using static Common.Data.PBDatas;

public class TechnologyBtn : MonoBehaviour
{
    [HeavyDutyInspector.Comment("鎖頭", HeavyDutyInspector.CommentType.Info)]
    public GameObject LockIcon;
    [HeavyDutyInspector.Comment("Technology入口", HeavyDutyInspector.CommentType.Info)]
    public Button Btn;

    void OnEnable()
    {
        // Offline, the button and lock icon keep whatever state they last had.
        if (!Engine.Net.NetManager.IsConnectToServer())
            return;
        updateUI();
    }

    public static float LockLV
    {
        get {return Common.Data.PBDatas.UpdateData.GetLockLevel(Common.Data.UpdateData.LockSystemType.Tec);}
    }

    public static bool UnLockYet
    {
        get { return Common.Data.PBDatas.UserData.Level >= LockLV; }
    }

    void updateUI()
    {
        if (Btn)
            Btn.interactable = UnLockYet;
        if (LockIcon)
        {
            LockIcon.SetActive(!UnLockYet);
            // Passing true lets this find the Text even when it is inactive.
            LockIcon.GetComponentInChildren<Text>(true).text = Common.Data.PBDatas.UpdateData.GetLockTitle(Common.Data.UpdateData.LockSystemType.Tec);
        }
    }
}
