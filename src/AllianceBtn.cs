/*
 * Enables the alliance entry button only when the player's level reaches the alliance lock level,
 * showing the lock icon otherwise. Each enable first disables the button, then re-evaluates only
 * while connected to the server.
 */
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;
using static Common.Data.UpdateData;
using Common.Data;

public class AllianceBtn : MonoBehaviour
{
    [Comment( "鎖頭" )]
    public GameObject LockIcon;

    [Comment( "聯盟入口" )]
    public Button Btn;

    private void OnEnable()
    {
        if( Btn )
        {
            Btn.interactable = false;
        }

        // When offline, the button stays disabled and the lock icon keeps its last state.
        if( !Engine.Net.NetManager.IsConnectToServer() )
        {
            return;
        }

        updateUI();
    }

    public static float LockLV
    {
        get
        {
            return PBDatas.UpdateData.GetLockLevel( LockSystemType.Alliance );
        }
    }

    public static bool UnLockYet
    {
        get
        {
            return PBDatas.UserData.Level >= LockLV;
        }
    }

    private void updateUI()
    {
        if( Btn )
        {
            Btn.interactable = UnLockYet;
        }

        if( LockIcon )
        {
            LockIcon.SetActive( !UnLockYet );

            // The title text is set whether or not the icon is shown.
            LockIcon.GetComponentInChildren<Text>( true ).text = PBDatas.UpdateData.GetLockTitle( LockSystemType.Alliance );
        }
    }
}
