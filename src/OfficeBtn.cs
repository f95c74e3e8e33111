/*
 * Enables the office entrance once the player's level reaches the office lock level. On enable, if
 * connected, it sets the button, the lock icon and its label, and shows the tip icon when office
 * storage is full.
 */
using UnityEngine;
using Common.Data;
using static Common.Data.UpdateData;
using UnityEngine.UI;
using Engine.Net;

public class OfficeBtn : MonoBehaviour
{
    [HeavyDutyInspector.Comment("鎖頭", HeavyDutyInspector.CommentType.Info)]
    public GameObject LockIcon;
    [HeavyDutyInspector.Comment("Office入口", HeavyDutyInspector.CommentType.Info)]
    public Button Btn;
    [HeavyDutyInspector.Comment("Office TIP", HeavyDutyInspector.CommentType.Info)]
    public GameObject TipIcon;

    void OnEnable()
    {
        if (!NetManager.IsConnectToServer())
            return;

        updateUI();
        TipIcon.SetActive(PBDatas.UpdateData.OfficeFull);


    }

    /// <summary>
    /// Read from update data on each access and compared with the integer player level.
    /// </summary>
    public static float LockLV
    {
        get
        {
            return PBDatas.UpdateData.GetLockLevel(LockSystemType.Office);
        }
    }
    public static bool UnLockYet
    {
        get
        {
            // Equal counts as unlocked: lock level 10 with player level 10 returns true.
            return PBDatas.UserData.Level >= LockLV;
        }
    }
    void updateUI()
    {
        //If unlocked then allow btn to be clicked
        if (Btn)
        {
            Btn.interactable = UnLockYet;
        }

        //Show locked icon if locked
        if (LockIcon)
        {
            LockIcon.SetActive(!UnLockYet);
            // The label is written even when the lock icon is hidden; passing true lets the search
            // find an inactive Text.
            LockIcon.GetComponentInChildren<Text>(true).text = PBDatas.UpdateData.GetLockTitle(LockSystemType.Office);
        }
    }
    void OnDisable()
    {

    }
}
