/*
 * Lets the evolution entry button be pressed only when the user's level reaches the unlock level
 * from update data. Otherwise it shows the lock icon with its lock title. The check reruns each
 * time the object is enabled while connected.
 */
using Common.Data;
using UnityEngine;
using HeavyDutyInspector;

/// <summary>
/// 轉生Btn
/// </summary>
public class EvolutionBtn : MonoBehaviour
{
    #region Property
    [Comment("鎖頭", CommentType.Info)]
    public GameObject     LockIcon;
    [Comment("Evolution入口", CommentType.Info)]
    public UnityEngine.UI.Button Btn;

    public static float LockLV { get { return PBDatas.UpdateData.GetLockLevel(UpdateData.LockSystemType.Evolution); } }
    public static bool  UnLockYet {   get { return PBDatas.UserData.Level >= LockLV; }  }

    #endregion
    
    #region Function
    // OnEnable() 每次更新
    void OnEnable()
    {
        // When there is no server connection, the button and lock keep whatever state they were
        // last given.
        if (!Engine.Net.NetManager.IsConnectToServer())
            return;

        updateUI();
    }
    private void updateUI()
    {
        if (Btn)
            Btn.interactable = UnLockYet;

        if (LockIcon)
        {
            LockIcon.SetActive(!UnLockYet);
            // Passing true finds the label even when it sits under an inactive object.
            LockIcon.GetComponentInChildren<UnityEngine.UI.Text>(true).text = PBDatas.UpdateData.GetLockTitle(UpdateData.LockSystemType.Evolution);
        }
    }

    void OnDisable()
    {

    }
    #endregion
}
