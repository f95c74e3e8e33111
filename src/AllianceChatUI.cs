/*
 * Runs the alliance chat screen over chat data held in AllianceConfig.ThisUIData, so the message
 * list and sequence markers live outside this component. init subscribes to the RID471 update
 * event and either fetches new messages or redraws the cached list. Sending goes through RID470,
 * and a successful fetch trims old messages, may insert a new-message marker entry, and sets the
 * scroll count and position. The new-message hint object shows while the user is scrolled up and
 * hides once the view reaches the bottom.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Engine.Datas;
using HeavyDutyInspector;
using Assets.Common.Scripts.Net.Request;
using System.Collections;
using Common.Settings;
using Assets.Alliance.Scripts;
using Assets.Alliance.Scripts.Enums;

public class AllianceChatUI : MonoBehaviour
{
    [Comment( "聊天輸入元件" )]
    public AllianceInputTxtObj InputChatObj;

    [Comment( "聊天ScrollRect" )]
    public LoopVerticalScrollRect LayoutGroup;

    [Comment( "聊天內容RectTransform" )]
    public RectTransform LGRectTransform;

    [Comment( "新訊息提示" )]
    public GameObject NewMessageHint;

    public static GameObject addObject( GameObject parent )
    {
        GameObject resource = Resources.Load( "Alliance/Prefab/AllianceChatUI" , typeof( GameObject ) ) as GameObject;

        if( resource == null )
        {
            return null;
        }

        GameObject go = parent.ExAddChild( resource );

        go.transform.GetComponent<AllianceChatUI>().init();

        return go;
    }

    private void init()
    {
        NewMessageHint.SetActive( false );

        UIData.NewMessageHint = false;

        // Paired with the unsubscribe in OnDisable; each RidRequest471 raise runs getChatInfo.
        RequestUpdata.RidRequest471 += getChatInfo;

        _chatMessage = string.Empty;

        string title = PBSettingsV3.League.String[106].Msg;

        UITitle.CreateTitle( gameObject , title , OnReturn );

        InputChatObj.Init( PBSettingsV3.League.String[318].Msg , UpdateChatMessage );

        getChatInfo();
    }

    private void getChatInfo()
    {
        if( UIData.Update )
        {
            CoroutineV2.Single( GetChatMessage() ).Start( this );
        }
        else
        {
            // With no pending update, the cached list is redrawn and moved to the latest messages
            // when it overflows.
            updateUI( true );
        }
    }

    private void updateUI( bool status = false )
    {
        // initInStart stays off while the count changes and is turned back on either at once or
        // after AfterSetPos has positioned the list.
        LayoutGroup.initInStart = false;

        LayoutGroup.totalCount = UIData.MessageLists.Count;

        LayoutGroup.OutBoard = OverContentSize;

        if( status && OverContentSize )
        {
            CoroutineV2.Single( AfterSetPos() ).Start( this );
        }
        else
        {
            LayoutGroup.initInStart = true;
        }
    }

    private bool OverContentSize
    {
        get
        {
            var totalHeight = 0;

            foreach( var d in UIData.MessageLists )
            {
                totalHeight += d.GetUIHeight;

                // Stops at the first total past 960: heights 400, 400 and 200 return true on the
                // third message.
                if( totalHeight > 960 )
                {
                    return true;
                }
            }

            return false;
        }
    }

    private int _newIndex = 0;

    private IEnumerator AfterSetPos()
    {
        if( !UIData.HasNewHint )
        {
            // Without a marker, _newIndex + 1 equals the count; with one, _newIndex keeps the
            // marker's position from GetChatMessage and the refill starts just past it.
            _newIndex = UIData.MessageLists.Count - 1;
        }

        // Waits one frame before refilling and another before stopping the scroll motion.
        yield return null;

        LayoutGroup.RefillCells( _newIndex + 1 );

        yield return null;

        LayoutGroup.StopMovement();

        LayoutGroup.initInStart = true;
    }

    private AllianceChatData UIData
    {
        get
        {
            return AllianceConfig.ThisUIData.ChatData;
        }
    }

    string _chatMessage;

    private void UpdateChatMessage()
    {
        _chatMessage = InputChatObj.AllianceInpute.text;
    }

    private void OnDisable()
    {
        if( !Engine.Net.NetManager.IsConnectToServer() )
        {
            return;
        }

        // When the server connection is gone, the method returns before this unsubscribe, the
        // coroutine stop and the hint cleanup.
        RequestUpdata.RidRequest471 -= getChatInfo;

        CoroutineV2.StopCoroutinesBy( this , true );

        clearNewHint();

        UIData.NewMessageHint = false;
    }

    private void clearNewHint()
    {
        foreach( var d in UIData.MessageLists )
        {
            if( d.Hint )
            {
                // The break ends the loop right after removing, so enumeration does not continue
                // over the changed list; only the first marker entry is removed.
                UIData.MessageLists.Remove( d );

                break;
            }
        }
    }

    public Action OnReturn
    {
        get
        {
            // Each read builds a new delegate that calls OnClickLobby.
            return () =>
            {
                OnClickLobby();
            };
        }
    }

    public void OnClickLobby()
    {
        UIData.NewMessageHint = false;

        AllianceConfig.ThisUIData.InAllianceType = InUIType.LOBBY;

        AllianceController.UpdateStage();
    }

    public void OnClickSendMessage()
    {
        // _chatMessage tracks the input text through the callback given to InputChatObj.Init; an
        // empty text or one caught by the word filter shows a message instead of sending.
        if( _chatMessage == string.Empty )
        {
            CommonMessage.createOkUI( PBSettingsV3.League.String[327].Msg );
        }
        else
        if( PBSettingsV3.FilterZhTw.checkDirtyWord( _chatMessage ) )
        {
            CommonMessage.createOkUI( PBSettingsV3.League.String[283].Msg );
        }
        else
        {
            CoroutineV2.Single( SendChatMessage() ).Start( this );
        }
    }

    private bool _sendBySelf;

    /// <summary>
    /// RID470 : 發送聯盟聊天
    /// </summary>
    IEnumerator SendChatMessage()
    {
        DebugEx.Log( "SendRID 470 : 發送聯盟聊天" );

        var req = new RID470Request( _chatMessage );

        yield return Engine.Net.NetManager.Send( req );

        if( req.IsResultCorrect() )
        {
            if( req.Status == 0 )
            {
                InputChatObj.Reset();

                // Tells the next successful RID471 fetch to scroll to the newest messages and skip
                // the hint.
                _sendBySelf = true;
            }
            else
            {
                int error = 152;

                switch( req.Status )
                {
                    // 152:warning , 153:leagueServerError
                    case 11:    //會員不屬於此聯盟
                        error = 180;
                        break;

                    case 12:    //sn 格式錯誤
                        error = 188;
                        break;

                    case 13:    //發言訊息為空
                        error = 189;
                        break;
                }

                CommonMessage.createOkUI( PBSettingsV3.League.String[error].Msg );
            }
        }
    }

    /// <summary>
    /// RID471 : 取得聊天訊息
    /// </summary>
    IEnumerator GetChatMessage()
    {
        DebugEx.Log( "SendRID 471 : 取得聊天訊息" );

        //新舊一樣
        if( UIData.ChatOldSn == UIData.ChatNewSn && UIData.ChatOldSn != string.Empty )
        {
            yield break;
        }

        //新訊息
        var req = new RID471Request( UIData.ChatNewSn );

        yield return Engine.Net.NetManager.Send( req );

        if( req.IsResultCorrect() )
        {
            if( req.Status == 0 )
            {
                Json data = req.Result;
                data.IsArray = true;

                UIData.ChatOldSn = UIData.ChatNewSn;
                // Result element 0 is the new sequence marker and element 1 is the array of
                // messages; clearing Update makes later getChatInfo calls redraw from cache while
                // it stays false.
                UIData.ChatNewSn = ( string )data[0];
                UIData.Update = false;

                var all = data[1];
                all.IsArray = true;

                var delLen = 0;
                var maxLen = PBSettingsV3.League.Fixed[2].Value;
                var afterLen = UIData.MessageLists.Count + all.Count;
                if( afterLen > maxLen )
                {
                    // Oldest entries are dropped from the front so that the held list plus
                    // incoming messages fits the limit: 95 held, 10 arriving and a limit of 100
                    // remove 5.
                    delLen = afterLen - maxLen;
                }
                for( int i = 0; i < delLen; i++ )
                {
                    UIData.MessageLists.RemoveAt( 0 );
                }

                // A marker is added when messages arrive at the bottom on a fetch after the first
                // (ChatOldSn now holds the previous marker), or when the user is scrolled up and
                // no marker exists; any old marker is removed first, and _newIndex records where
                // the new one sits.
                if( ( all.Count > 0 && LayoutGroup.IsBottom && UIData.ChatOldSn != string.Empty ) || ( !LayoutGroup.IsBottom && !UIData.HasNewHint ) )
                {
                    clearNewHint();

                    _newIndex = UIData.MessageLists.Count;

                    UIData.AddMsgToList( new AllianceMessageData( null ) );
                }

                foreach( var d in all )
                {
                    AllianceMessageData mg = new AllianceMessageData( d.Value );

                    UIData.AddMsgToList( mg );
                }

                if( _sendBySelf )
                {
                    _sendBySelf = false;

                    updateUI( true );
                }
                else
                {
                    // Only a view already at the bottom is moved to the latest messages; otherwise
                    // the hint is shown.
                    updateUI( LayoutGroup.IsBottom );

                    setNewMessage();
                }
            }
            else
            {
                int error = 152;

                switch( req.Status )    //152:warning , 153:leagueServerError
                {
                    case 11://會員不屬於此聯盟
                        error = 180;
                        break;
                }

                CommonMessage.createOkUI( PBSettingsV3.League.String[error].Msg );
            }

        }
    }

    private void setNewMessage()
    {
        if( LayoutGroup.IsBottom )
        {
            NewMessageHint.SetActive( false );
        }
        else
        {
            NewMessageHint.SetActive( true );
        }
    }

    public static AllianceMemberData GetMemberInfoByName( string name )
    {
        // Linear scan by name; returns the first match or null.
        List<AllianceMemberData> member = AllianceConfig.ThisUIData.UserDta.AllianceData.MemberData;

        foreach( var d in member )
        {
            if( d.Name == name )
            {
                return d;
            }
        }
        return null;
    }

    public static string GetChatTimeStamp( float timestamp )
    {
        DateTime dataInputp = DateTimeEx.GetUTCByTimeStamp( ( int )timestamp );

        DateTime now = DateTime.Now;


        string str = string.Empty;

        TimeSpan startTimeSpan = new TimeSpan( dataInputp.Ticks );

        TimeSpan nowTimeSpan = new TimeSpan( now.Ticks );

        // Duration makes the gap absolute, so future and past times read the same.
        TimeSpan realTimeSpan = startTimeSpan.Subtract( nowTimeSpan ).Duration();

        // Only the largest nonzero unit is used: 1 day and 3 hours gives the day count alone, and
        // a gap under one second leaves the string empty, which is returned without formatting.
        if( realTimeSpan.Days > 0 )
        {
            int day = realTimeSpan.Days;
            str = day + "天";
        }
        else if( realTimeSpan.Hours > 0 )
        {
            int hour = realTimeSpan.Hours;
            str = hour + "小時";
        }
        else if( realTimeSpan.Minutes > 0 )
        {
            int minute = realTimeSpan.Minutes;
            str = minute + "分鐘";
        }
        else if( realTimeSpan.Seconds > 0 )
        {
            str = realTimeSpan.Seconds + "秒";
        }

        if( str != string.Empty )
        {
            str = PBSettingsV3.League.String[319].Msg.ExCombineString( str );
        }

        return str;
    }

    private void Update()
    {
        // Checked every frame so the hint disappears as soon as the user scrolls back down.
        if( LayoutGroup.IsBottom && NewMessageHint.activeSelf )
        {
            NewMessageHint.SetActive( false );
        }
    }
}
