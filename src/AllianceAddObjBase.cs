/*
 * Shows a join entry for one alliance's data; on add it starts the join request as a coroutine,
 * then sends OnClose up the hierarchy, with no error if nothing handles it.
 */
using UnityEngine;
using System;

public class AllianceAddObjBase : MonoBehaviour
{
    protected AllianceInfoData _data;

    public void OpenUI( AllianceInfoData data )
    {
        _data = data;

        gameObject.SetActive( true );

        CheckStatus();
    }

    public void CloseUI()
    {
        gameObject.SetActive( false );
    }

    protected virtual void CheckStatus()
    {
    }

    public virtual void OnAdd()
    {
        CoroutineV2.Single( AllianceController.AddAlliance( _data.Info.Id , null ) ).Start( this );

        SendMessageUpwards( "OnClose" , SendMessageOptions.DontRequireReceiver );
    }
}
