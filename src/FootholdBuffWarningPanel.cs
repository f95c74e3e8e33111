/*
 * Confirmation panel that compares the buff a foothold offers for purchase with the temple buff
 * now active. init fills in the offered buff from the Buybuff table row for the foothold's id and
 * the current temple buff. It then starts a one-second timer that keeps the current buff's
 * remaining time up to date. OnBuy runs the caller's callback and then closes the panel, and
 * closing removes the timer before destroying the object.
 */
using static Common.Data.PBDatas;
using Common.MaterialItem;
using Common.Settings.TablesV3;
using Common.UI;
using UnityEngine;
using UnityEngine.UI;

public class FootholdBuffWarningPanel : MonoBehaviour
{
    [HeavyDutyInspector.Comment("Buff Name", HeavyDutyInspector.CommentType.Info)]
    public Text TempleNameTxt;

    [HeavyDutyInspector.Comment("Buff Time", HeavyDutyInspector.CommentType.Info)]
    public Text TempleTimeTxt;

    [HeavyDutyInspector.Comment("Buff圖片", HeavyDutyInspector.CommentType.Info)]
    public Image TempleImg;

    [HeavyDutyInspector.Comment("Buff Name", HeavyDutyInspector.CommentType.Info)]
    public Text BuffNameTxt;

    [HeavyDutyInspector.Comment("Buff Time", HeavyDutyInspector.CommentType.Info)]
    public Text BuffTimeTxt;

    [HeavyDutyInspector.Comment("Buff圖片", HeavyDutyInspector.CommentType.Info)]
    public Image BuffImg;

    private BuffItemBase _buff;
    private FootholdData _info;
    private System.Action _callBack;

    public static GameObject addObject(GameObject parent, FootholdData data, System.Action callback)
    {
        GameObject load = Resources.Load("Jigsaw/Prefab/foothold/FootholdBuffWarningPanel") as GameObject;
        GameObject go = parent.ExAddChild(load);
        go.transform.GetComponent<FootholdBuffWarningPanel>().init(data, callback);
        return go;
    }

    private void init(FootholdData data, System.Action callback)
    {
        _info = data;
        _callBack = callback;

        //神殿
        MainControl.Instance.SourceManager.BuffIconSetting.Set(BuffImg, BuffConfigData.BuffType);
        BuffNameTxt.text = BuffConfigData.Name;

        // The configured time is multiplied by 60 before formatting, so a value of 30 becomes
        // 1800.
        BuffTimeTxt.text = Common.Settings.PBSettingsV3.String[1584].Msg.ExCombineString((BuffConfigData.ConfigBuffTime * 60).ExFormatTimeHHMMSS());

        //目前
        TempleNameTxt.text = Common.Data.PBDatas.BuffData.TempleBuff.Name;
        MainControl.Instance.SourceManager.BuffIconSetting.Set(TempleImg, Common.Data.PBDatas.BuffData.TempleBuff.BuffType);
        TempleTimeTxt.text = Common.Data.PBDatas.BuffData.TempleBuff.BuffTime.ExFormatTimeHHMMSS();
        SetTimerCount();
    }

    public BuffItemBase BuffConfigData
    {
        get
        {
            if (_buff == null)
            {
                // Built once from the Buybuff row's BuffId and reused by every later read.
                _buff = new BuffItemBase(BuyBuffId);
            }

            return _buff;
        }
    }

    private int BuyBuffId
    {
        get
        {
            var table = Common.Settings.PBSettingsV3.FootholdOperation.Buybuff;
            return table[_info.Id].BuffId;
        }
    }

    public void OnBuy()
    {
        _callBack();

        OnClose();
    }

    public void OnClose()
    {
        TimerEx.RemoveTimer(this);
        Destroy(gameObject);
    }

    private void SetTimerCount()
    {
        // Clears any earlier timer owned by this panel so that only one ticks.
        TimerEx.RemoveTimer(this);

        TimerEx.OnTimer(this, 1.0f, ((x) => 
        {
            if (Common.Data.PBDatas.BuffData.TempleBuff != null)
            {
                // Re-reads the live temple buff on each tick.
                TempleTimeTxt.text = Common.Data.PBDatas.BuffData.TempleBuff.BuffTime.ExFormatTimeHHMMSS();
            }
            else
            {
                // Stops ticking once the temple buff is gone, and the last shown time stays as it
                // was.
                TimerEx.RemoveTimer(this);
            } 
        }));
    }
}
