/*
 * Shows the five office resource types in a bottom bar, with each type's output, level and held
 * amount, and runs the floating tips for them. When the panel is enabled while connected, it
 * clears the texts, waits one second and then subscribes to OFFICE_POINT updates. Each update
 * shows a +/- tip beside that resource and redraws the held amounts. OfficeController calls
 * SetDetail to fill output and level from the shared OfficeUIData. Two exclusive tip modes exist:
 * the storage-cap tip and a per-type countdown tip. The countdown tip is kept current through the
 * OFFICE_POINT_EXTRA_TIME callback, and FlyCloneObtan flies a clone onto a resource icon.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Engine.Net;
using Engine.Datas;
using DG.Tweening;
using Common.Data;
using Common.Settings;
using Assets.Common.Scripts.Datas.UIData;
using Engine.Resource;
using Common.MaterialItem;

public class OfficeBottom : MonoBehaviour
{
    [HeavyDutyInspector.Comment("資源開發力 ", HeavyDutyInspector.CommentType.Info)]
    public Text[] ResouceTitle;

    [HeavyDutyInspector.Comment("資源點數 - 持有 ", HeavyDutyInspector.CommentType.Info)]
    public Text[] ResouceAmount;

    [HeavyDutyInspector.Comment("資源 - LV ", HeavyDutyInspector.CommentType.Info)]
    public Text[] ResouceLV;

    [HeavyDutyInspector.Comment("產出 ", HeavyDutyInspector.CommentType.Info)]
    public Text _txtMade;

    [HeavyDutyInspector.Comment("持有 ", HeavyDutyInspector.CommentType.Info)]
    public Text _txtHold;

    [HeavyDutyInspector.Comment("資源Icon ", HeavyDutyInspector.CommentType.Info)]
    public GameObject[] ResouceIcon;
    /// <summary>
    /// True while the per-type countdown tip is open; OnUpdateOfficeTime redraws the tip only while
    /// this is set.
    /// </summary>
    public bool updateTipMode { get; set; }
    /// <summary>
    /// True while the storage-cap tip is open; opening a per-type tip clears it.
    /// </summary>
    public bool updateTotalTipMode { get; set; }
    /// <summary>
    /// Chooses the resource that TipStr describes; BLACK_MARKET makes TipStr empty.
    /// </summary>
    OfficePointItemType CurrentTipType { get; set; }

    void OnEnable()
    {
        // Offline, nothing subscribes; OnDisable makes the same check before removing callbacks.
        if (NetManager.IsConnectToServer())
            StartCoroutine(StartListening());
    }

    public void Initial()
    {
        // The three text arrays must hold at least five entries each, one per resource type.
        for (int i = 0; i < 5; i++)
        {
            ResouceTitle[i].text = string.Empty;
            ResouceLV[i].text = string.Empty;
            ResouceAmount[i].text = string.Empty;
        }
        //官房預設停留黑市
        CurrentTipType = OfficePointItemType.BLACK_MARKET;
    }
    IEnumerator StartListening()
    {
        Initial();
        // The OFFICE_POINT callback is registered only after this wait, so changes during the
        // first second after enabling get no tip from this panel.
        yield return new WaitForSeconds(1.0f);
        PBDatas.UserData.UserEvent.AddCallback(UpdateUserData.Event.UpdateUserDataType.OFFICE_POINT, OnUpdateOfficePoint);
    }

    public void SetDetail()
    {
        // Casts the UI data registered under the controller's SID; PointLV is indexed by resource
        // type.
        OfficeUIData OfficeData = (OfficeUIData)PBDatas.UIDatas.UI(SID.OfficeController);
        for (int i = 0; i < 5; i++)
        {
            // Slot i shows enum value i+1, so slot 0 reads type 1 and slot 4 reads type 5.
            OfficePointItemType currType = (OfficePointItemType)(i + 1);
            int levam = OfficeData.PointLV[currType];
            // The title field holds the computed output number for this type at its current level.
            int value = PBDatas.UserData.OutPutByTypeLv(currType, levam);
            ResouceTitle[i].text = value.ToString();
            //產出文字
            ResouceLV[i].text = "Lv." + levam.ToString();
        }

        UpdateAmount();


    }
    /// <summary>
    /// 資源改變時使用的更新動作
    /// </summary>
    void UpdateAmount()
    {
        // The cap is read once and compared with every type, for example cap 500: an amount of 500
        // or more gets the capped message, while 499 shows as plain "499".
        int resCap = PBDatas.UserData.OfficePointMax;
        for (int i = 0; i < 5; i++)
        {
            int amount = PBDatas.UserData.GetOfficePointNum((OfficePointItemType)(i + 1));//持有量
            if (amount >= resCap)
            {
                ResouceAmount[i].text = PBSettingsV3.OfficePoint.StringOfficePoint[202].Msg.ExCombineString(amount.ToString());
                //持有上限文字
            }
            else
            {
                ResouceAmount[i].text = amount.ToString();
            }
        }
    }

    /// <summary>
    /// 黑市資訊
    /// </summary>
    public void ShowUpdateTotalOfficeInfo()
    {
        // When the cap tip is already open, the countdown mode flag and its callback are cleared
        // first, and the else branch below then hides the tip.
        if (updateTotalTipMode)
        {
            //關閉時候 移除列表 避免空轉
            updateTipMode = false;
            PBDatas.UserData.UserEvent.RemoveCallback(UpdateUserData.Event.UpdateUserDataType.OFFICE_POINT_EXTRA_TIME, OnUpdateOfficeTime);
        }

        if (!updateTotalTipMode)
        {

            Vector2 Pot = new Vector2(-182f, 227);

            // The tip is shown and then given the same text again through updateTip.
            TipManager.ShowTip(Tip.TipID.NormalTip, GetTipString, Pot);
            TipManager.updateTip(GetTipString);
            updateTotalTipMode = true;

        }
        else
        {
            updateTotalTipMode = false;
            TipManager.HideTip();
        }
    }
    /// <summary>
    /// 儲存上限文字提示
    /// </summary>

    string GetTipString
    {
        get
        {
            // Built fresh on each read, so it reflects the current OfficePointMax.
            return "儲存上限:"+ PBDatas.UserData.OfficePointMax.ToString();
        }
    }
    /// <summary>
    /// 資源倒數時間提示
    /// </summary>
    public void ShowUpdateOfficeTimeByType(int type)
    {
        // Opening or closing a per-type tip always drops the cap-tip mode.
        updateTotalTipMode = false;
        // Set before the open/close check, so even a closing call changes the type that TipStr
        // reports.
        CurrentTipType = (OfficePointItemType)type;
        if (!updateTipMode)
        {

            // Types 6 and up open no tip and leave updateTipMode false, but CurrentTipType has
            // already been changed.
            if (type >= 6)
                return;
            Vector2 Pot = new Vector2(-26f, 272f);
            
            TipManager.ShowTip(Tip.TipID.NormalTip, TipStr, Pot);
            TipManager.updateTip(TipStr);
            updateTipMode = true;
            // While open, every extra-time event rewrites the tip text through OnUpdateOfficeTime.
            PBDatas.UserData.UserEvent.AddCallback(UpdateUserData.Event.UpdateUserDataType.OFFICE_POINT_EXTRA_TIME, OnUpdateOfficeTime);
            // When the tip manager raises its UDPATE event, CancelListen removes both this
            // registration and the extra-time callback.
            TipManager.TipDataEvents.AddCallback(Assets.Tip.Scripts.Events.TipDataType.UDPATE, this.CancelListen);

        }
        else
        {
            updateTipMode = false;
            TipManager.HideTip();
            PBDatas.UserData.UserEvent.RemoveCallback(UpdateUserData.Event.UpdateUserDataType.OFFICE_POINT_EXTRA_TIME, OnUpdateOfficeTime);
        }

    }
    /// <summary>
    /// Removes both callbacks but leaves updateTipMode unchanged.
    /// </summary>
    public void CancelListen(object[] param = null)
    {
        TipManager.TipDataEvents.RemoveCallback(Assets.Tip.Scripts.Events.TipDataType.UDPATE, this.CancelListen);
        PBDatas.UserData.UserEvent.RemoveCallback(UpdateUserData.Event.UpdateUserDataType.OFFICE_POINT_EXTRA_TIME, OnUpdateOfficeTime);
    }
    /// <summary>
    /// 各種資源時間文字
    /// </summary>
    string TipStr
    {
        get
        {

            if (CurrentTipType == OfficePointItemType.BLACK_MARKET)
                return string.Empty;

            string retStr = string.Empty;
            // Text reads name:held / cap, then a suffix message from settings, then the remaining
            // duration as MM:SS; for example, held 21 and cap 500 give the name followed by ":21 /
            // 500", the suffix and the time.
            int durTime = PBDatas.UserData.GetOfficePointDuration(CurrentTipType);
            string typeStr = PBSettingsV3.OfficePoint.StringOfficePoint[(int)CurrentTipType].Msg;
            int typeValue = PBDatas.UserData.GetOfficePointNum(CurrentTipType);
            //開發中:21  /  500者逾384分後


            retStr = typeStr + ":" + typeValue.ToString() + " / " + PBDatas.UserData.OfficePointMax.ToString() + PBSettingsV3.OfficePoint.StringOfficePoint[249].Msg + durTime.ExFormatTimeMMSS();
            return retStr;
        }
    }
    public void OnUpdateOfficeTime(object[] param = null)
    {
        if (updateTipMode)
        {
            TipManager.updateTip(TipStr);
        }
    }

    /// <summary>
    /// 收到新的資源通知訊息
    /// </summary>
    /// <param name="param"></param>
    public void OnUpdateOfficePoint(object[] param = null)
    {
        //檢查是否為數官房顯示，退出時REMOVE事件
        if (this.gameObject == null)
            return;
        // An inactive panel ignores updates; both values are parsed through ToString, so
        // non-numeric content throws FormatException.
        if (!this.gameObject.activeInHierarchy)
            return;

        // type 是 1 2 3 4...的匹配值 //有變動前的差距值
        int type = int.Parse(param[0].ToString());
        // The second value is the signed change that the tip displays.
        int value = int.Parse(param[1].ToString());
        CreatTip(type, value);

        UpdateAmount();
    }

    /// <summary>
    /// 顯示+-的Tip
    /// </summary>
    public void CreatTip(int nType, int nValue)
    {
        // -1 處理pb enum 與 php index 落差問題
        Vector3 v = ResouceAmount[nType - 1].transform.localPosition;
        // The tip sits 50 units left of the amount text at a fixed height, so an amount at (120,
        // 40) puts the tip at (70, 300).
        v.x -= 50;
        v.y = 300;
        //繪製得到點數左右加減的顯示
        TipManager.ShowResourceTip(nValue, v, true, this.gameObject);
    }

    //飛點動畫，會在數值改變前結束
    public IEnumerator FlyCloneObtan(GameObject clone, OfficePointItemType type)
    {
        List<IEnumerator> effects = new List<IEnumerator>();
        // Type values 1 to 5 map to icon slots 0 to 4.
        Vector3 toPos = ResouceIcon[(int)type - 1].transform.localPosition;
        CanvasGroup cg = clone.GetComponent<CanvasGroup>();
        // The fade and the move each run 0.4 seconds in their own coroutine, in parallel; this
        // method does not wait for them.
        effects.Add(DOTweenExtension.ExWaitForCompletion(ShortcutExtensions46.DOFade(cg, 0f, 0.4f)));
        effects.Add(DOTweenExtension.ExWaitForCompletion(clone.transform.DOLocalMove(toPos, 0.4f)));

        effects.ForEach(c => StartCoroutine(c));

        //播個飛點後開始抖動
        Animator anima = ResouceIcon[(int)type - 1].gameObject.GetComponentInChildren<Animator>();
        if (anima)
        {
            //把動畫重置
            anima.Play("Effect_ItemIcon01_Stop");
            anima.Play("Effect_ItemIcon01");//都播過一次
        }

        // The clone is destroyed after 0.3 seconds, before the 0.4-second tweens end; the check
        // skips Destroy if the clone is already gone.
        yield return new WaitForSeconds(0.3f);
        if (clone)
        {
            Destroy(clone);

        }
        yield break;
    }
    void OnDisable()
    {
        // Removes both user-data callbacks and hides any open tip, so no tip is left behind when
        // the panel closes.
        if (NetManager.IsConnectToServer())
        {
            PBDatas.UserData.UserEvent.RemoveCallback(UpdateUserData.Event.UpdateUserDataType.OFFICE_POINT, this.OnUpdateOfficePoint);
            PBDatas.UserData.UserEvent.RemoveCallback(UpdateUserData.Event.UpdateUserDataType.OFFICE_POINT_EXTRA_TIME, this.OnUpdateOfficeTime);

            TipManager.HideTip();
        }
    }
}
