/*
 * Panel for the hot spring reward. While connected, it listens to Map.HotSpring. When the flag is
 * false it shows a countdown from Map._HotSpringTime; when it is true it hides the time and
 * removes the timer. The click handler either confirms and starts UseHotSpring, or only shows a
 * notice. UseHotSpring sends RID248 and, on status 0, clears the flag and grants and announces the
 * rewards. The static GetHotSpringInfo sends RID247 and stores the result in the map UI data.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Engine.Net;
using Common.Settings;
using Common.Data;
using Assets.Common.Scripts.Datas.UIData;

public class HotSpringPanel : MonoBehaviour
{
    [HeavyDutyInspector.Comment("時間倒數TimeObj", HeavyDutyInspector.CommentType.Info)]
    public GameObject TimeObj;

    [HeavyDutyInspector.Comment("時間倒數TimeTxt", HeavyDutyInspector.CommentType.Info)]
    public Text TimeTxt;

    private ITimer _timer;

    void OnEnable()
    {
        if (NetManager.IsConnectToServer())
        {
            Map.HotSpring.AddListener(this, updateInfo);
        }
    }

    void ShowActivityTimer(float time)
    {
        // Once the reward can be received, ticks no longer touch the text.
        if (Map.HotSpring.Value)
        {
            return;
        }
        int dueTimeSecs = System.Convert.ToInt32(time);
        // A zero-second tick is skipped, so the text keeps its last nonzero value.
        if (dueTimeSecs == 0)
        {
            return;
        }
        TimeTxt.text = dueTimeSecs.ExFormatTime();
    }

    void updateInfo(bool canReceive)
    {
        if (TimeObj)
        {
            TimeObj.SetActive(!canReceive);
        }
        if (!canReceive)
        {
            _timer = TimerEx.Countdown(Map._HotSpringTime).On1Second(ShowActivityTimer).Start();
        }
        else
        {
            RemoveTimer();
        }
    }

    void RemoveTimer()
    {
        if (_timer != null)
        {
            _timer.RemoveEvent(ShowActivityTimer);
            _timer.Remove();
        }
    }

    void OnDisable()
    {
        if (NetManager.IsConnectToServer())
        {
            RemoveTimer();
            Map.HotSpring.RemoveListener(this, updateInfo);
        }
    }

    MapUIData Map
    {
        get { return (MapUIData)Common.Data.PBDatas.UIDatas.UI(SID.MapController); }
    }

    #region Click Function

    public void ClickReceiveHotSpring()
    {
        // Fixed[701] supplies the amount shown in both the confirm and the notice messages.
        int amount = (int)Common.Settings.PBSettingsV3.Fixed[701].Value;
        if (Map.HotSpring.Value)
        {
            CommonMessage.createYesNoUI(PBSettingsV3.String[1901].Msg.ExCombineString(amount)
            , x => { CoroutineV2.StartCoroutine(UseHotSpring()); },
            null,
            PBSettingsV3.String[1903].Msg);
        }
        else
        {
            CommonMessage.createOkUI(PBSettingsV3.String[1902].Msg.ExCombineString(amount)
            , null,
            PBSettingsV3.String[1903].Msg);
        }
    }

    /// <summary>
    /// SendRID:使用溫泉
    /// </summary>>
    public IEnumerator UseHotSpring()
    {
        DebugEx.Log("SendRID248 : 使用溫泉");
        RID248Request req = new RID248Request();
        yield return NetManager.Send(req);
        if (req.IsResultCorrect())
        {
            // Status 0 clears the receivable flag, adds the server items, plays the reward sound
            // and shows the item tip.
            if (req.Status == 0)
            {
                Map.HotSpring.Value = false;
                IResourceItem[] getItems = Engine.Resource.ResourceManager.AddResourceItemsFromServer(req.Result);
                Common.Audio.PBAudio.Play(AudioID.ReceiveReward);
                TipManager.ShowComplexItemTip(req.Result);
            }
            else
            {
                // Only statuses 11 and 12 show a message; any other nonzero status does nothing.
                if (req.Status == 11)
                {
                    CommonMessage.createOkUI(PBSettingsV3.String[1904].Msg, null, PBSettingsV3.String[1906].Msg);
                }
                if (req.Status == 12)
                {
                    CommonMessage.createOkUI(PBSettingsV3.String[1905].Msg, null, PBSettingsV3.String[1906].Msg);
                }
            }
        }
    }

    #endregion

    #region Send 方法

    /// <summary>
    /// SendRID:取得溫泉資料
    /// </summary>>
    public static IEnumerator GetHotSpringInfo()
    {
        DebugEx.Log("SendRID247 : 取得溫泉資料");
        RID247Request req = new RID247Request();
        yield return NetManager.Send(req);
        // Map data changes only when the result is correct and the status is 0.
        if (req.IsResultCorrect() && req.Status == 0)
        {
            MapUIData map = (MapUIData)PBDatas.UIDatas.UI(SID.MapController);
            map.SetHotSpringData(req.Result);
        }
    }

    #endregion
}
