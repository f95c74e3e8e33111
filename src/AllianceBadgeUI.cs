/*
 * Runs the badge picker popup: addObject instantiates it from Resources under a parent and
 * initializes it with the alliance id, the current badge and a callback. With a nonzero alliance
 * id, badge status is fetched from the server before the list gets its item count; otherwise the
 * list fills at once with an empty status. Cells are filled through SetItemBox, a cell click
 * updates the chosen id, and OnChange hands that id to the callback before destroying the popup.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using HeavyDutyInspector;
using Common.Settings;
using Assets.Alliance.Scripts;

public class AllianceBadgeUI : MonoBehaviour
{
    [Comment( "選單物件" )]
    public ScrollRectV2_Resource LayoutGroup;

    [Comment( "當前的徽章圖" )]
    public RawImage BadgeImg;

    [Comment( "更換按鈕" )]
    public ButtonEx2 ChangeBtn;

    Json _statusData;
    int _badgeDefaultId;
    int _badgeId;
    Action<int> _updateBadgeId;
    int _allianceId;

    //從Resource裡面讀取出東西
    public static GameObject addObject( GameObject parent , int allianceId = 0 , int defaultBadge = 1 , Action<int> updateId = null )
    {
        GameObject _prefab = Resources.Load( "Alliance/Prefab/AllianceBadgeUI" , typeof( GameObject ) ) as GameObject;

        if( _prefab == null )
        {
            // Callers get null when the prefab cannot be loaded.
            return null;
        }

        GameObject _obj = parent.ExAddChild( _prefab );

        _obj.transform.GetComponent<AllianceBadgeUI>().init( allianceId , defaultBadge , updateId );

        return _obj;
    }

    private void init( int allianceId , int defaultBadge , Action<int> updateId )
    {
        _allianceId = allianceId;
        _badgeDefaultId = defaultBadge;
        _badgeId = defaultBadge;
        _updateBadgeId = updateId;

        // Starts as an empty array, so without server data every badge whose LockType isn't -1
        // shows as locked.
        _statusData = new Json();
        _statusData.IsArray = true;

        //徽章圖
        BadgeImg.ExSetTexture( AllianceConfig.BadgePath( _badgeId ) );

        updateBtnStatus();

        if( _allianceId != 0 )
        {
            CoroutineV2.Single( GetBadgeStatus() ).Start( this );
        }
        else
        {
            updateBadgeList();
        }

    }

    private void updateBtnStatus()
    {
        // Change is enabled only when the pick differs from the starting badge: with default 1,
        // picking 3 enables it and picking 1 again disables it.
        ChangeBtn.interactable = _badgeId != _badgeDefaultId;
    }

    private void updateBadgeList()
    {
        var count = PBSettingsV3.League.Badge.Rows.Count;

        LayoutGroup.itemCount = count;
    }

    private IEnumerator GetBadgeStatus()
    {
        yield return CoroutineV2.Single( GetBadgeStatusFromServer() ).Start( this );

        updateBadgeList();
    }

    public void SetItemBox( int index , GameObject go )
    {
        go.GetComponent<AllianceBadgeInfo>().SetInfo( index , _badgeId , _statusData , updateSelectLabel );
    }

    private void updateSelectLabel( int id )
    {
        _badgeId = id;

        // All cells lose their selection mark; the clicked cell shows its own again after this
        // callback returns.
        AllianceBadgeInfo[] obs = LayoutGroup.itemContainer.GetComponentsInChildren<AllianceBadgeInfo>();

        obs.ForEach( x =>
        {
            x.ClearLabel();
        } );

        updateBtnStatus();
    }

    public void OnChange()
    {
        if( _updateBadgeId != null )
        {
            _updateBadgeId( _badgeId );
        }

        Destroy( gameObject );
    }

    public void OnCancel()
    {
        Destroy( gameObject );
    }

    /// <summary>
    /// RID472 : 徽章狀態
    /// </summary>
    IEnumerator GetBadgeStatusFromServer()
    {
        DebugEx.Log( "SendRID 472 : 徽章狀態" );

        var req = new RID472Request();

        yield return Engine.Net.NetManager.Send( req );

        if( req.IsResultCorrect() )
        {
            // On any failure _statusData keeps its empty array, and GetBadgeStatus still fills the
            // list afterward.
            if( req.Status == 0 )
            {
                _statusData = req.Result;
            }
            else
            {
                int error = 152;

                switch( req.Status )
                {
                    // 152:warning , 153:leagueServerError
                    case 11:    //聯盟 id 不存在
                        error = 154;
                        break;
                }

                CommonMessage.createOkUI( PBSettingsV3.League.String[error].Msg , null );
            }
        }
    }
}
