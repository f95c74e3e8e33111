/*
 * Drives one cell of the badge list by turning a zero-based index into a one-based badge id,
 * loading that badge's image and showing current and locked marks. Clicking a locked badge shows a
 * tip with its unlock condition; otherwise the cell reports its id to the list's callback and
 * marks itself selected.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using HeavyDutyInspector;
using Engine.Datas;
using Common.Settings;
using Assets.Alliance.Scripts;

public class AllianceBadgeInfo : MonoBehaviour
{
    [Comment( "徽章圖" )]
    public RawImage BadgeImg;

    [Comment( "當前徽章" )]
    public GameObject NowObj;

    [Comment( "鎖定" )]
    public GameObject LockObj;

    [Comment( "選擇" )]
    public GameObject SelectObj;

    private bool _lock;

    private Action<int> _updteLabel;

    private int _seq;

    public void SetInfo( int index , int nowId , Json status , Action<int> updateSelectLabel )
    {
        _seq = index + 1;

        _updteLabel = updateSelectLabel;

        //徽章圖
        BadgeImg.ExSetTexture( AllianceConfig.BadgePath( _seq ) );

        // A badge is locked only if its LockType isn't -1 and its id is not among the status
        // values.
        _lock = PBSettingsV3.League.Badge[_seq].LockType != -1 && IsLock( _seq , status );

        if( _seq == nowId )
        {
            NowObj.SetActive( true );
            SelectObj.SetActive( true );
        }

        LockObj.SetActive( _lock );
    }

    private bool IsLock( int key , Json status )
    {
        foreach( var s in status )
        {
            // Any match unlocks: with status values 2 and 5, badge 5 returns false.
            if( ( int )s.Value == key )
            {
                return false;
            }
        }

        return true;
    }

    public void ClearLabel()
    {
        SelectObj.SetActive( false );
    }

    public void OnClick()
    {
        if( _lock )
        {
            //解鎖條件
            var str = PBSettingsV3.League.String[1000 + PBSettingsV3.League.Badge[_seq].LockType].Msg;
            var json = PBSettingsV3.League.Badge[_seq].Params;
            var msg = str.ExCombineString( json.ConvertTo<object[]>() );

            TipManager.ShowTip( Tip.TipID.ItemTip , msg , new Vector3( transform.position.x + 95f , transform.position.y - 50f ) );
        }
        else
        {
            _updteLabel( _seq );

            SelectObj.SetActive( true );
        }
    }
}
