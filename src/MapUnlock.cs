/*
 * Drives an unlock notice. SetData fills in the tip, the button labels and an optional difficulty
 * banner, then runs as a coroutine that waits frame by frame until a button sets _cancel. The red
 * button raises GO and runs the go callback when one was given, and either button ends the wait.
 */
using System;
using System.Collections;
using Common.Event;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

public class MapUnlock : MonoBehaviour
{
    [HeavyDutyInspector.Comment("提示文字", CommentType.Info)]
    public Text TxTip;
    [HeavyDutyInspector.Comment("黃色按鈕 - 暫不前往", CommentType.Info)]
    public Button BtnYellow;
    [HeavyDutyInspector.Comment("紅色按鈕 - 立刻前往or我知道了", CommentType.Info)]
    public Button BtnRed;
    [HeavyDutyInspector.Comment("島容器", CommentType.Info)]
    public GameObject ObjIslandContainer;
    [HeavyDutyInspector.Comment("難度提示容器", CommentType.Info)]
    public GameObject ObjDifficultContainer;
    [HeavyDutyInspector.Comment("難度開啟文字", CommentType.Info)]
    public Text TxUnlock;
    [HeavyDutyInspector.Comment("難度提示圖", CommentType.Info)]
    public Sprite[] SpDifficulty;
    [HeavyDutyInspector.Comment("難度提示圖", CommentType.Info)]
    public Image ImgDifficulty;

    private Action _goCallback;
    private bool _cancel;

    public enum MapUnlockEventType
    {
        GO = 0,
    }

    public MapUnlockEvent Event
    {
        get
        {
            if ( _event == null )
            {
                _event = new MapUnlockEvent();
            }
            return _event;
        }
    }

    public class MapUnlockEvent : BaseEvent<MapUnlockEventType> {}

    private MapUnlockEvent _event;

    public IEnumerator SetData( string tip, int difficulty, Action goCallback = null )
    {
        // Reset here so a reused popup waits again instead of finishing at once.
        _cancel = false;
        // Without a go callback the yellow button is hidden and the red button shows a different
        // label.
        BtnYellow.gameObject.SetActive( goCallback != null );
        BtnRed.gameObject.GetComponentInChildren<Text>().text = goCallback == null ? Common.Settings.PBSettingsV3.String[ 20002 ].Msg : Common.Settings.PBSettingsV3.String[ 20001 ].Msg;

        TxTip.text = tip;
        _goCallback = goCallback;

        if ( difficulty == 0 )
        {
            ObjDifficultContainer.SetActive( false );
        }
        else
        {
            ObjDifficultContainer.SetActive( true );
            // Difficulty is 1-based here: difficulty 1 shows SpDifficulty[0], so the value must
            // not exceed the array length.
            ImgDifficulty.sprite = SpDifficulty[ difficulty - 1 ];
            // The difficulty name comes from StringCommon[difficulty + 1], e.g. difficulty 1 reads
            // entry 2.
            TxUnlock.text = string.Format( Common.Settings.PBSettingsV3.String[ 20003 ].Msg, Common.Settings.PBSettingsV3.Map.StringCommon[ difficulty + 1 ].Msg );
        }

        // Keeps the coroutine alive, so a caller that yields on SetData resumes only after a
        // button press.
        while ( !_cancel )
        {
            yield return new WaitForEndOfFrame();
        }
    }

    public void OnClickRedBtn()
    {
        if ( _goCallback != null )
        {
            // Listeners receive GO before the callback runs.
            Event.DispatchCallback( MapUnlockEventType.GO );
            _goCallback();
        }
        _cancel = true;
    }

    public void OnClickYellowBtn()
    {
        _cancel = true;
    }
}
