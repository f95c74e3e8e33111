/*
 * Shows a recruit-type foothold, where the player spends one resource to buy recruit units, and
 * runs a countdown that adds one purchasable unit per interval. After init, setInfo reads the
 * settings row and cost item. RequeseInfo then waits for the RID77 reply before SetCostInfo fills
 * in the cost text. Slider changes reach _selectNum through OnValueChanged, and updateSelectNum
 * then recomputes the cost and button states; setCanBuyNum is the only caller of updateSlider.
 * _canBuyNum and the countdown fields are shared by the RID77 reply, the RID78 purchase and the
 * timer callback, and OnDisable reports both back through the jigsaw event.
 */
using System;
using System.Collections;
using Common.Audio;
using Common.Data;
using Common.Resource;
using Common.Settings;
using Engine.Net;
using Engine.Resource;
using Engine.Utility;
using UnityEngine;
using UnityEngine.UI;
using Settings = Common.Settings;

public class FootholdRecruitPanel : FootholdUIBase {

    [HeavyDutyInspector.Comment("資源數量圖片", HeavyDutyInspector.CommentType.Info)]
    public RawImage ResourceImg;
    [HeavyDutyInspector.Comment("花費資源名稱", HeavyDutyInspector.CommentType.Info)]
    public Text CostName;
    [HeavyDutyInspector.Comment("花費金額", HeavyDutyInspector.CommentType.Info)]
    public Text CostNum;
    [HeavyDutyInspector.Comment("可購買數量", HeavyDutyInspector.CommentType.Info)]
    public Text ResourceNum;
    [HeavyDutyInspector.Comment("選擇數量", HeavyDutyInspector.CommentType.Info)]
    public Text SelectNum;
    [HeavyDutyInspector.Comment("可購買上限", HeavyDutyInspector.CommentType.Info)]
    public Text LimitNum;

    [HeavyDutyInspector.Comment("拖拉物件", HeavyDutyInspector.CommentType.Info)]
    public Slider SliderObj;
    [HeavyDutyInspector.Comment("最小值", HeavyDutyInspector.CommentType.Info)]
    public Text SliderMinmum;
    [HeavyDutyInspector.Comment("最大值", HeavyDutyInspector.CommentType.Info)]
    public Text SliderMaxNum;
    [HeavyDutyInspector.Comment("招募物件", HeavyDutyInspector.CommentType.Info)]
    public GameObject ItemContainer;
    [HeavyDutyInspector.Comment("時間倒數", HeavyDutyInspector.CommentType.Info)]
    public Text CountTimeTxt;

    [HeavyDutyInspector.Comment("購買按鈕", HeavyDutyInspector.CommentType.Info)]
    public ButtonEx2 BuyButton;
    [HeavyDutyInspector.Comment("+按鈕", HeavyDutyInspector.CommentType.Info)]
    public ButtonEx2 AddButton;
    [HeavyDutyInspector.Comment("-按鈕", HeavyDutyInspector.CommentType.Info)]
    public ButtonEx2 MinusButton;
    [HeavyDutyInspector.Comment("拖曳三角型", HeavyDutyInspector.CommentType.Info)]
    public UguiFx TriangleButton;

    /// <summary>
    /// Cost of one recruit unit, taken from the resource item's Count in setInfo.
    /// </summary>
    int _singleCost;
    /// <summary>
    /// Units chosen on the slider; it starts at 0, so the buy button stays off until the player
    /// picks an amount.
    /// </summary>
    int _selectNum;
    IResourceItem _item;
    /// <summary>
    /// Seconds per refill interval, used each time the countdown restarts.
    /// </summary>
    int _refillTime;
    /// <summary>
    /// Seconds left in the running countdown; OnDisable also reports this value.
    /// </summary>
    int _coutTime;
    /// <summary>
    /// Units the server allows buying now; setCanBuyNum keeps it at 0 or above.
    /// </summary>
    int _canBuyNum;
    /// <summary>
    /// Cap from settings; the timer stops refilling once _canBuyNum + 1 reaches it.
    /// </summary>
    int _refillMax;
    /// <summary>
    /// True while a countdown runs; a purchase restarts the timer only when this is false.
    /// </summary>
    bool _countStatus;

    /// <summary>
    /// Loads the panel prefab from Resources, parents an instance under parent and passes data to
    /// init before returning the instance.
    /// </summary>
    public static GameObject addObject(GameObject parent, FootholdData data)
    {
        GameObject prefab = Resources.Load("Jigsaw/Prefab/foothold/FootholdRecruitPanel", typeof(GameObject)) as GameObject;
        GameObject tempObject = parent.ExAddChild(prefab);
        tempObject.transform.GetComponent<FootholdRecruitPanel>().init(data);
        return tempObject;
    }

    protected override void AfterInit()
    {
        // setInfo must run first so that _item and _singleCost exist before the RID77 reply
        // reaches updateSelectNum through setCanBuyNum.
        setInfo();
        CoroutineV2.Single(RequeseInfo()).Start(this);
    }

    protected override bool CheckUpdate
    {
        get { return false; }
    }

    /// <summary>
    /// 更新選擇數量
    /// </summary>
    void updateSelectNum()
    {
        SelectNum.text = _selectNum.ToString();
        ResourceNum.text = Settings.PBSettingsV3.String[1577].Msg.ExCombineString(_canBuyNum.ToString());   //"可購買{0}件"

        // Compares what the player owns of _item with the total cost. Example: a _singleCost of 50
        // and a _selectNum of 3 give a cost of 150; owning 120 keeps the buy button off and picks
        // message 1599.
        int _have = PBDatas.UserData.GetUserResourceNum(_item);
        BuyButton.interactable = (_have >= getCost && _selectNum != 0) ? true : false;
        int _resId = _have >= getCost ? 1598 : 1599;  //有足夠的{0} : 沒有足夠的{0}
        CostNum.text = Settings.PBSettingsV3.String[_resId].Msg.ExCombineString(getCost);
        updateBtnStatus();
    }

    /// <summary>
    /// 更新按鈕狀態
    /// </summary>
    void updateBtnStatus()
    {
        // Minus is off at 0 and Add is off at the top of the slider range, which is 0 to
        // _canBuyNum.
        MinusButton.interactable = _selectNum == 0 ? false : true;
        AddButton.interactable = _selectNum == _canBuyNum ? false : true;

        // With nothing to buy, both buttons are forced off and the drag handle is grayed,
        // overriding the checks above.
        if (_canBuyNum == 0)
        {
            MinusButton.interactable = false;
            AddButton.interactable = false;
            TriangleButton.Fx = UguiFxName.Gray;
        }
        else
        {
            TriangleButton.Fx = UguiFxName.None;
        }
    }

    void updateSlider()
    {
        SliderObj.minValue = 0;
        SliderObj.maxValue = _canBuyNum;
        SliderMinmum.text = 0.ToString();
        SliderMaxNum.text = _canBuyNum.ToString();
        // Runs after the range changes so the labels and buttons match the new maximum.
        updateSelectNum();
    }

    /// <summary>
    /// 設定招募據點資訊
    /// </summary>
    void setInfo()
    {
        _refillMax = SettingsData.RefillMax;                    //可購買上限
        // _item and the recruit item below are looked up by the settings id _info.Id, while the
        // network requests use _info.JigsawId.
        _item = Settings.PBSettingsV3.FootholdOperation.Recruit.GetRecruitResource(_info.Id);   //招募資源
        _singleCost = _item.Count;                              //招募單位花費     
        _refillTime = SettingsData.RefillTime;                  //資源招募間隔(s)

        LimitNum.text = _refillMax.ToString();                  //可購買上限
        // Old icons are cleared first so a repeated setInfo does not stack duplicates.
        ItemContainer.ExRemoveAllChildren();
        var reward = SettingsData.RecruitId;
        var item = Settings.PBSettingsV3.FootholdOperation.Recruit.GetRecruitItem(_info.Id);
        item.AddIconObj(ItemContainer, null);
    }

    /// <summary>
    /// 請求招募資訊，設定花費相關資訊
    /// </summary>
    IEnumerator RequeseInfo()
    {
        // Waits for RID77 so SetCostInfo runs after _canBuyNum and the countdown are set;
        // SetCostInfo still runs when the reply is not correct.
        yield return CoroutineV2.Single(GetRecruitInfo()).Start(this);
        SetCostInfo();
    }


    Settings.TablesV3.FootholdOperationTable.RecruitTable.Row SettingsData
    {
        // The row is looked up again on every access, keyed by _info.Id.
        get { return Settings.PBSettingsV3.FootholdOperation.Recruit[_info.Id]; }
    }

    void SetCostInfo()
    {
        //資源數量圖示
        if (ResourceImg != null)
        {
            // The icon is optional; without ResourceImg only the text is set.
            PBResource.SetResourceImg(ResourceImg, _item.ResourceType);
        }

        CostName.text = Settings.PBSettingsV3.String[1576].Msg.ExCombineString(_item.ResourceName);   //"需要消耗{0}";
        updateSelectNum();
    }

    int getCost
    {
        // Total price of the current selection; it is 0 when nothing is selected.
        get {  return _singleCost * _selectNum; }
    }


    public void OnValueChanged(float newValue)
    {
        // The cast truncates, so a slider value of 2.7 would select 2.
        _selectNum = (int)newValue;
        updateSelectNum();
        PBAudio.Play(AudioID.InCrease);
    }

    void setCanBuyNum(int num)
    {
        // A negative count, from the server or from the subtraction after a purchase, becomes 0
        // before the slider range is rebuilt.
        _canBuyNum = num > 0 ? num : 0;
        updateSlider();
    }


    #region ======================== IPROTOCOL ===========================================

    ///<summary>[RID:77]招募型據點資訊資料取得 </summary>
    public IEnumerator GetRecruitInfo()
    {
        DebugEx.Log("SendRID77 : 招募型據點資訊");  //for 測試用

        // A result that is not correct shows nothing and leaves the panel as it was.
        RID77Request req = new RID77Request(_info.JigsawId);
        yield return NetManager.Send(req);
        if (req.IsResultCorrect())
        {
            if (req.Status == 0)                //請求成功，將據點資料存進DATA
            {
                var num = (int)req.Result["b"];    //可購買數量    
                var count = (int)req.Result["t"]; //可再次招募時間(s)
                // The count is applied before the timer starts; a time of 0 or less leaves the
                // timer off.
                setCanBuyNum(num);
                setTimerCount(count);
            }
            else
            {
                // Any failing status other than 11 falls back to the generic message 16004.
                var error = 16004;
                switch (req.Status)
                {
                    case 11:
                        error = 1562;   //此據點為採集型據點
                        break;
                }
                CommonMessage.createOkUI(Settings.PBSettingsV3.String[error].Msg, null, string.Empty, string.Empty);
            }
        }
        yield break;
    }

    /// <summary>
    /// [RID:78]招募型據點購買物品
    /// </summary>
    public IEnumerator BuyRecruitItem()
    {
        DebugEx.Log("SendRID78 : 招募據點物品");  //for 測試用

        // Sends the current slider amount; the buy button is enabled only when that amount is
        // non-zero and affordable.
        RID78Request req = new RID78Request(_info.JigsawId, _selectNum);
        yield return NetManager.Send(req);
        if (req.IsResultCorrect())
        {
            if (req.Status == 0)                //請求成功，將據點資料存進DATA
            {
                Engine.Resource.ResourceManager.AddResourceItemsFromServer(req.Result["p"]);        //花費的資源
                Engine.Resource.ResourceManager.AddResourceItemsFromServer(req.Result["g"]);        //獲得的資源

                TipManager.ShowComplexItemTip(req.Result["g"]);

                // The local count drops by the amount bought, e.g. 5 available minus 3 bought
                // leaves 2; setCanBuyNum then rebuilds the slider.
                _canBuyNum -= _selectNum;
                setCanBuyNum(_canBuyNum);
                //倒數時間中不會再更新 , 為true時是倒數時間中
                if (!_countStatus)
                    setTimerCount(_refillTime);
            }
            else
            {
                // Statuses other than 11 and 12 use the generic message 16004.
                var error = 16004;
                switch (req.Status)
                {
                    case 11:
                        error = 1571;   //目前無可招募的查克拉
                        break;
                    case 12:
                        error = 1585;   //當前查克拉數量，已超過負荷。無法再招募更多查克拉 
                        break;
                }

                CommonMessage.createOkUI(Settings.PBSettingsV3.String[error].Msg, null, string.Empty, string.Empty);
            }
        }
        yield break;
    }
    #endregion

    #region ================================TIMER============================================

    void setTimerCount(int num)
    {
        // Zero or negative seconds start no timer and leave _countStatus unchanged.
        if (num <= 0)
            return;

        _coutTime = num;
        _countStatus = true;

        // Ticks once per second. Example with num 2: the first tick shows 1, the second shows 0,
        // and the third reaches the else branch and grants one unit.
        this.OnTimer(1, (_) =>
        {
            if (_coutTime > 0)
            {
                _coutTime--;
                CountTimeTxt.text = Settings.PBSettingsV3.String[1578].Msg.ExCombineString(_coutTime.ExFormatTimeHHMMSS());   //{0}後獲得1單位招募資源
            }
            else
            {
                // The finished timer is removed before deciding whether to start another interval.
                this.RemoveTimer();
                // Example: with _refillMax 5 and _canBuyNum 4, value is 5, so counting stops; with
                // _canBuyNum 2, a new interval starts.
                var value = (_canBuyNum + 1);
                //招募滿；當前查克拉數量已達最大上限，無法繼續招募
                if (value >= _refillMax)
                {
                    CountTimeTxt.text = Settings.PBSettingsV3.String[1579].Msg;
                    _countStatus = false;
                }
                else
                {
                    setTimerCount(_refillTime);
                }

                // Applied after the branch, so the unit is granted both when counting stops and
                // when it continues.
                setCanBuyNum(value);
            }
        });
    }
    #endregion


    #region ================================BUTTON EVENT============================================
    /// <summary>
    /// 购买按钮点击
    /// </summary>
    public void OnBuy()
    {
        // Started with this panel as owner, which OnDisable uses to stop it.
        CoroutineV2.Single(BuyRecruitItem()).Start(this);
    }

    /// <summary>
    ///  + 按钮 (给Inspector里的按钮事件调用)
    /// </summary>     
    public void Increase()
    {
        // Does not touch _selectNum; the selection is taken from the slider value in
        // OnValueChanged.
        SliderObj.value += 1;
    }

    /// <summary>
    /// - 按钮 (给Inspector里的按钮事件调用)
    /// </summary>     
    public void Decrease()
    {
        SliderObj.value -= 1;
    }
    #endregion

    void OnDisable()
    {
        // Stops the coroutines owned by this panel and its timer before the state is reported.
        CoroutineV2.StopCoroutinesBy(this);
        this.RemoveTimer();

        //手動關閉，再次開啟會無法更新點擊地標顯示紅點
        if (!NetManager.IsConnectToServer())
            return;
        // Passes the remaining buyable count and seconds left for this JigsawId to jigsaw event
        // listeners.
        JigsawController.JgUIData.JigsawEvent.DispatchCallback(JigsawDataType.FH_RECRUIT_UPDATE, _info.JigsawId, _canBuyNum, _coutTime);
    }
}
