/*
 * Runs the login reward panel. Show loads the prefab and calls init, which fills in the attendance
 * reward, the fixed reward, the progress text and the make-up sign button, then builds the day
 * board in a coroutine. When the panel is opened with showReward and the received day is 28 or
 * lower, the board is built and that day's cell plays a light, a sound and a single-reward popup.
 * Once the data reports completion, the cells are destroyed and the attendance reward is revealed.
 * The make-up sign button asks for confirmation, sends RID241 and replays the same animation for
 * the day the server returns.
 */
using UnityEngine;
using Engine.Net;
using Engine.Resource;
using System.Collections;
using System.Collections.Generic;
using HeavyDutyInspector;
using Engine.Utility;
using System;
using Common.GameDatas;
using Common.Players;
using Common.Settings;
using Common.Audio;
using UnityEngine.UI;

/*
 * 登入獎勵
 * 取得資料 : RID240，補簽 : RID241
 ***********************/
public class LoginRewardPanel : MonoBehaviour
{
    #region Component

    //每日獎勵 子物件顯示用 
    [Comment("每日獎勵 - for coping")]
    public LoginRewardItem RewardItemPf;

    //每日獎勵 顯示舞台
    [Comment("每日獎勵 - 舞台")]
    public GameObject PuzzleStage;
    
    //全勤獎勵 Icon & 領獎提示Icon顯示條件
    [Comment("全勤獎勵 & 登入獎勵 Get!! Icon")]
    public GameObject[] GetIcon;
    
    //全勤獎勵 & 登入獎勵 共用資源容器
    [Comment("全勤獎勵 & 登入獎勵 共用資源容器")]
    public GameObject[] RewardContainer;
    
    //全勤獎勵 星星
    [Comment("全勤獎勵 星星")]
    public Image RewardStars;
    
    //補簽按鈕
    [Comment("補簽按鈕")]
    public SpendResourceButton BuyBtn;
    
    //完成度 顯示  10/28
    [Comment("完成度  10/28")]
    public Text PrograssTxt;

    //全勤獎勵 圖
    [Comment("RawImage for Final Reward")]
    public RawImage AttendanceImg;

    //全勤獎勵 全勤特效
    [Comment("全勤特效")]
    public GameObject AttendanceEffect;

    // 全勤獎勵 Mask
    [Comment("全勤Mask")]
    public GameObject AttendanceMask;
    
    #endregion
    
    #region Parameter

    //每日獎勵子物件串
    private List<LoginRewardItem> ItemList;

    //主結構
    private LoginMainStruct MainStruct;

    //給登入流程用的
    static Action _callBack;

    #endregion

    /// <summary>
    /// This holds the showReward flag from Show. It decides whether init plays the award animation
    /// and which cell gets tempStatus.
    /// </summary>
    bool IsReward { get; set; }
    
    public void ShowAttendanceTip()
    {
        if(MainStruct == null)
            return;
        
        // The tip text is the attendance reward's name, shown at a fixed screen offset.
        TipManager.ShowTip(Tip.TipID.NormalTip, MainStruct.AttendanceReward.ResourceName, new Vector2(-196, -365));
    }

    //長按可看全勤獎勵
    public void LongPressAttendance()
    {
        if(MainStruct == null)
            return;
        
        var curCanvas = MainControl.NowCanvas;

        // When FinalPID is set, the big card shows that player from PlayerData instead of the
        // configured attendance reward.
        if (Data.FinalPID != null)
        {
            var player = Common.Data.PBDatas.PlayerData.GetPlayerByPlayerId(Common.Data.PBDatas.LoginRewardData.FinalPID);

            player.AddBigCardObj(curCanvas);
            
            return;
        }
        
        MainStruct.AttendanceReward.AddBigCardObj(curCanvas);
    }

    /// <summary>
    /// The prefab is added asynchronously, and _callBack is assigned in the completion handler.
    /// Because the field is static, a later Show replaces the earlier callback.
    /// </summary>
    public static void Show(bool showReward, Action callback = null)
    {
        var rewardPanel = Resources.Load("LoginReward/Prefab/LoginRewardPanel", typeof(GameObject)) as GameObject;
        MainControl.NowCanvas.ExAddChildAsync(rewardPanel, (go =>
        {
            var s = go.transform.GetComponent<LoginRewardPanel>();
            s.init(showReward);
            _callBack = callback;
        }));
    }

    //初始化  isReward 特殊手段 true檢查是否有領獎資料 
    void init(bool showReward)
    {
        // The prefab cell is hidden here and later becomes the cell for day 1 itself.
        RewardItemPf.gameObject.SetActive(false);
        ItemList = new List<LoginRewardItem>();
        MainStruct = Data.MainStruct;
        IsReward = showReward;
        UpdatePrograssTxt();
        //先移除
        RewardContainer.ForEach(c => c.ExRemoveAllChildren());
        MainStruct.AttendanceReward.AddIconObj(RewardContainer[0]);

        ((PlayerBase) MainStruct.AttendanceReward).AddCardImage(PlayerImageSize.Big,AttendanceImg);
        
        // The attendance id from MainSetting.Attendance[1] is used only for the star icon. The
        // card image above casts AttendanceReward to PlayerBase, so that reward must be a
        // PlayerBase.
        var attendanceID = MainStruct.MainSetting.Attendance[1].IntValue;

        var attendancePlayer = new PlayerBase(attendanceID);

        MainControl.Instance.SourceManager.StarIconSetting.Set(RewardStars, attendancePlayer.Star);
        
        MainStruct.FixedReward.AddIconObj(RewardContainer[1]);
        InitialCost();
        UpdateCostBtn();

        // With showReward and a received day of 28 or lower, the board is built and the award is
        // animated. Otherwise the board is built only while the month is not complete, and
        // GetReward is cleared after either branch.
        if (IsReward && Data.HaveReceiveDay <= 28)
        {
            GetIcon[0].SetActive(false);
            StartCoroutine(InitialAndPlay());
        }
        else
        {
            if (!Data.IsComplete)
            {
                StartCoroutine(InitialPuzzleBoard());
            }
            else
            {
                // This branch runs only when IsComplete is true, so the mask is switched off and
                // no board is built.
                AttendanceMask.SetActive(!Data.IsComplete);
            }



            GetIcon[1].SetActive(true);
            // The attendance "Get" icon and effect are shown only once every day is complete.
            GetIcon[0].SetActive(Data.IsComplete);

            AttendanceEffect.SetActive(Data.IsComplete);
        }

        //重置登入獎勵
        Common.Data.PBDatas.LoginRewardData.GetReward = null;
    }

    /// <summary>
    /// The animation waits until the board is built so that ItemList holds a cell for
    /// HaveReceiveDay.
    /// </summary>
    IEnumerator InitialAndPlay()
    {
        yield return StartCoroutine(InitialPuzzleBoard());
        GetIcon[0].SetActive(false);
        StartCoroutine(PlayAnima(Data.HaveReceiveDay, true));
    }

    /// <summary>
    /// nDay is 1-based, and ItemList must already hold at least nDay cells. The normal mask covers
    /// the screen during the light effect and is hidden before the single-reward popup.
    /// </summary>
    IEnumerator PlayAnima(int nDay, bool bWait = false)
    {
        //表情計算中
        MainControl.Instance.ShowNormalMask();

        if (bWait)
        {
            yield return new WaitForSeconds(0.5f);
        }

        var currentItem = ItemList[nDay - 1];
        
        //每日發獎動畫
        currentItem.Light.SetActive(true);

        PBAudio.Play(AudioID.Sign);
        yield return new WaitForSeconds(0.8f);

        currentItem.Light.SetActive(false);
        
        MainControl.Instance.HideNormalMask();

        //單一獎勵動畫
        yield return  CoroutineV2.StartCoroutine(SingleRewardPanel.addObject(currentItem.Resource));

        //更新資料顯示
        currentItem.SetData(MainStruct.SubStruct, nDay, false);

        GetIcon[1].SetActive(true);


        // When this award completes the month, the attendance reveal follows after 0.2 seconds.
        if (Data.IsComplete)
        {
            yield return new WaitForSeconds(0.2f);
            StartCoroutine(PlayingReceiveAttendanceReward());
        }
    }

    /// <summary>
    /// The sequence destroys every day cell, one per frame, including the prefab used as cell 1. It
    /// then removes the mask, shows the effect and the Get icon with short delays, and opens the
    /// attendance big card through LongPressAttendance.
    /// </summary>
    IEnumerator PlayingReceiveAttendanceReward()
    {
        //表情計算中
        MainControl.Instance.ShowNormalMask();

        UpdateCostBtn();

        for (int i = 0; i < ItemList.Count; i++)
        {
            Destroy(ItemList[i].gameObject);
            yield return new WaitForEndOfFrame();
        }

        AttendanceMask.SetActive(false);

        yield return new WaitForSeconds(0.4f);

        AttendanceEffect.SetActive(true);

        yield return new WaitForSeconds(0.4f);
        GetIcon[0].SetActive(true);

        yield return new WaitForSeconds(0.2f);
        LongPressAttendance();

        MainControl.Instance.HideNormalMask();
    }

    //處理補簽錢顯示
    void InitialCost()
    {
        // Only MONEY and GOLD set a button type. Any other type logs an error, but the cost count
        // is still set.
        if (MainStruct.Cost.ResourceType == ResourceItemType.MONEY)
        {
            BuyBtn.SetType(UpdateUserData.Event.UpdateUserDataType.MONEY);
        }
        else if (MainStruct.Cost.ResourceType == ResourceItemType.GOLD)
        {
            BuyBtn.SetType(UpdateUserData.Event.UpdateUserDataType.GOLD);
        }
        else
        {
            DebugEx.LogError("Err 補簽金額類型錯誤 Type:", MainStruct.Cost.ResourceType);
        }
        BuyBtn.SetCost(MainStruct.Cost.Count);
            
    }
   
    //更新完成度文字
    void UpdatePrograssTxt()
    {
        // String 1854 is filled with GetCompleteAmount, for example "10/28".
        var sting = PBSettingsV3.String[1854].Msg;
        PrograssTxt.text = sting.ExCombineString(Data.GetCompleteAmount);
    }

    //更新補簽按鈕是否可按
    void UpdateCostBtn()
    {
        // The button is disabled once every day up to today has been received.
        BuyBtn.interactable = !Data.IsCompleteTillCurrentDay;
    }
    
    //進行初始化轉珠板
    IEnumerator InitialPuzzleBoard()
    {
        AttendanceMask.SetActive(false);

        //表情計算中
        yield return new WaitForSeconds(0.8f);
        // The mask goes on after a 0.8 second wait and stays on until
        // PlayingReceiveAttendanceReward turns it off.
        AttendanceMask.SetActive(true);
        
        var subStruct = MainStruct.SubStruct;
        for (int i = 0; i < subStruct.AllRewardList.Count; i++)
        {
            //是否為本次領獎的日子
            var tempStatus = false;
            // Only the cell whose 1-based day equals HaveReceiveDay is drawn in its temporary
            // state. For example, HaveReceiveDay 5 marks i = 4.
            if (IsReward && i + 1 == Data.HaveReceiveDay)
            {
                tempStatus = true;
            }

            // Cells are created one per frame, so the board fills in visibly.
            yield return new WaitForEndOfFrame();
            if (i == 0)
            {
                // Lights start at half scale while the board fills. After a one-second wait they
                // are all switched off and reset to scale 1.
                RewardItemPf.Light.transform.localScale = new Vector2(0.5f, 0.5f);
                RewardItemPf.gameObject.SetActive(true);
                RewardItemPf.SetData(subStruct, i + 1, tempStatus);
                ItemList.Add(RewardItemPf);
            }
            else
            {
                // Days 2 onward are clones of the prefab cell added under PuzzleStage. SetData
                // redraws each clone fully.
                var clone = PuzzleStage.ExAddChild(RewardItemPf.gameObject, null, true);
                var cloneItem = clone.GetComponent<LoginRewardItem>();
                cloneItem.SetData(subStruct, i + 1, tempStatus);
                ItemList.Add(cloneItem);
            }
        }
        
        yield return new WaitForSeconds(1);

        ItemList.ForEach(c => c.Light.SetActive(false));
        ItemList.ForEach(c => c.Light.transform.localScale = new Vector2(1f, 1f));
    }
    
    //快速取得資料
    LoginRewardData Data
    {
        get
        {
            return Common.Data.PBDatas.LoginRewardData;
        }
    }
    
    #region 補簽
    //click
    public void OnBuy()
    {
        CheckBuyMsg();
    }
    
    void CheckBuyMsg()
    {
        if (Data.IsCompleteTillCurrentDay)
            return;
        
        // The next day is the day after the last received one; with 9 days received, the prompt
        // names day 10.
        var nextday = Data.HaveReceiveDay+1;
        var cost = MainStruct.Cost.Count;
        var msg =  PBSettingsV3.String[1855].Msg.ExCombineString(cost, MainStruct.Cost.ResourceName,nextday);
       
        // Confirming runs BuyLoginDate through CoroutineV2; declining does nothing.
        CommonMessage.createYesNoUI(msg, (x) => CoroutineV2.StartCoroutine(BuyLoginDate()), null, PBSettingsV3.String[1856].Msg, string.Empty, string.Empty);  
    }
    #endregion

    #region RID

    //關閉面板並執行回呼
    public void Close()
    {
        // The callback runs before the panel is destroyed and FinalPID is cleared.
        if (_callBack != null)
        {
            _callBack();
        }
        
        //關閉自己
        Destroy(gameObject);
        Common.Data.PBDatas.LoginRewardData.FinalPID = null;
    }

    //-----Send RID-----//

    //取得登入獎勵資料
    public static IEnumerator GetLoginRewardInfo(bool updateShow = false)
    {
        DebugEx.Log("SendRID240 : 取得每日登入獎勵資料");

        var req = new RID240Request();
        yield return NetManager.Send(req);

        // Login data is updated only on a correct result with status 0; any other outcome leaves
        // it unchanged.
        if (req.IsResultCorrect() && req.Status == 0)
        {
            //送登入獎勵給資料層
            Common.Data.PBDatas.LoginRewardData.SetData(req.Result);

            // The show flag is raised only when no page is already waiting and the server returned
            // a reward. init later clears GetReward after the panel has used it.
            if (Common.Data.PBDatas.LoginRewardData.WaitingForShowFlag == LoginRewardPageType.NONE && Common.Data.PBDatas.LoginRewardData.GetReward != null)
            {
                //預備給MID進行顯示使用
                Common.Data.PBDatas.LoginRewardData._waitingForShowFlag = LoginRewardPageType.WAIT_FOR_SHOW;
            }
        }
    }

    //補簽登入獎勵
    IEnumerator BuyLoginDate()
    {
        if (Data.IsComplete)
            yield break;
        
        DebugEx.Log("SendRID241 : 補簽");
        var req = new RID241Request();
        yield return NetManager.Send(req);

        if (req.IsResultCorrect())
        {

            if (req.Status == 0)
            {
                // The day comes from the server's "d" field. It is removed from the missing list
                // and stored as HaveReceiveDay before PlayAnima starts, so the completion check
                // there sees the new state.
                int day = req.Result["d"].IntValue;

                Data.RemoveMissDayFromList(day);
                Data.HaveReceiveDay = day;
                
                StartCoroutine(PlayAnima(day));

                // The received rewards ("get") and the paid cost ("pay") are both applied from the
                // server result.
                Engine.Resource.ResourceManager.AddResourceItemsFromServer(req.Result["get"]);
                Engine.Resource.ResourceManager.AddResourceItemsFromServer(req.Result["pay"]);

                UpdatePrograssTxt();
                UpdateCostBtn();
            }
            else
            {
                // Only statuses 11 and 12 show a message; any other non-zero status shows nothing.
                if (req.Status == 11)
                {
                    CommonMessage.createOkUI(PBSettingsV3.String[1851].Msg);
                }

                if (req.Status == 12)
                {
                    CommonMessage.createOkUI(PBSettingsV3.String[1852].Msg);
                }
            }
        }
    }

    #endregion


}
