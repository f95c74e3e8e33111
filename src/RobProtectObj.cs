/*
 * Shows the rob protection countdown. When protection is active in the shared RobStatusData, its
 * timer updates the time text every second. The view is redrawn when RobUIData raises
 * ROB_STATUS_UPDATE, a callback that is registered in init only while connected and removed in
 * OnDisable. Tapping the object shows a tip about protection and opens the protection store when
 * no protection is active.
 */
using UnityEngine;
using UnityEngine.UI;
using Engine.Net;
using Assets.Common.Scripts.Datas.UIData;
using Common.Settings;
using Common.Data;

public class RobProtectObj : MonoBehaviour
{
    #region / inspector 
    [HeavyDutyInspector.Comment("虛弱倒數時間物件", HeavyDutyInspector.CommentType.Info)]
    public GameObject ProtectTimeObj;
    [HeavyDutyInspector.Comment("保護倒數時間文字", HeavyDutyInspector.CommentType.Info)]
    public Text ProtectTimeTxt;
    #endregion

    /// <summary>
    /// Timer returned by the protection timer's chaining calls, kept so its handlers can be removed
    /// later.
    /// </summary>
    private ITimer _timer;

    #region / stat
    public static GameObject addObject(GameObject parent)
    {
        GameObject go = Resources.Load("Rob/Prefab/RobProtectObj", typeof(GameObject)) as GameObject;
        var obj = parent.ExAddChild(go);
        obj.transform.GetComponent<RobProtectObj>().init();
        return obj;
    }

    void init()
    {
        if (!NetManager.IsConnectToServer())
            return;

        var UIData = (PBDatas.UIDatas.UI(SID.RobController) as RobUIData);
        UIData.RobEvent.AddCallback(RobDataType.ROB_STATUS_UPDATE, updateUI);
        updateUI();
    }

    void updateUI(params object[] obj)
    {
        // The time object is shown only while protection is active, and no timer handlers are
        // attached otherwise.
        bool status = Datas.ProtectStatus;

        ProtectTimeObj.SetActive(status);

        if (status)
        {
            // Attaches a per-second text update and a completion handler that removes both
            // handlers again.
            _timer = Datas.ProtectTimer.On1Second(updateTime).OnCompleted(clearTimerEvent);
        }
    }

    void updateTime(float obj)
    {
        // Rounds the remaining seconds to an int before formatting as HH:MM:SS.
        int t = System.Convert.ToInt32(obj);
        ProtectTimeTxt.text = t.ExFormatTimeHHMMSS();
    }

    void clearTimerEvent(float time = 0)
    {
        if (_timer != null)
        {
            _timer.RemoveEvent(updateTime);
            _timer.RemoveEvent(clearTimerEvent);
        }
    }

    #endregion
    #region / 如extension function

    RobStatusData Datas
    {
        get
        {
            // Returns null when the rob UI data is not in the store.
            if (UIData == null)
                return null;

            return UIData.RobStatus;
        }
    }

    #endregion

    RobUIData UIData
    {
        get
        {
            return (PBDatas.UIDatas.UI(SID.RobController) as RobUIData);
        }
    }

    public void ShowTip()
    {
        // Opens the protection store only when there is no active protection; the tip is shown in
        // both cases.
        if (!Datas.ProtectStatus)
            SimpleMarket.Create(StoreType.ROB_PROTECT, ResourceItemType.NONE);
        
        TipManager.ShowTip
        (
            Tip.TipID.ItemTip,
            tipStr,
            new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y + 30, 0)
        );
    }

    string tipStr
    {
        get
        {
            // Uses string 1768 when protection is off and 1763 when it is on.
            var protectStr = !Datas.ProtectStatus ? 1768 : 1763;
            return PBSettingsV3.String[protectStr].Msg;
        }
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
        // Timer handlers are removed even when offline, but the event callback is removed only
        // when connected, matching init.
        clearTimerEvent();
        if (!NetManager.IsConnectToServer())
            return;

        UIData.RobEvent.RemoveCallback(RobDataType.ROB_STATUS_UPDATE, updateUI);
    }
}
