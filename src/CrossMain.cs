/*
 * Drives the main cross ladder screen. It hides its content and fetches whatever the shared
 * CrossUIData marks as stale. Once the requests finish it redraws the user's ladder, rank, score,
 * reward popup, report broadcast and leaderboard, then shows the content again. Long-poll
 * callbacks and the CROSS_MAIN_UPDATE event are registered in OnEnable and removed in OnDisable,
 * so they only fire while the screen is active. Update events that arrive during a fetch are
 * counted in updateCount and replayed one by one after it finishes, rather than each starting a
 * fetch of its own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Engine;
using UnityEngine;
using DG.Tweening;
using static Common.Data.PBDatas;
using Common.Settings;
using UnityEngine.UI;
using Engine.Net;
using Assets.Common.Scripts.Datas.UIData;

public class CrossMain : MonoBehaviour
{
    [HeavyDutyInspector.Comment("主容器", HeavyDutyInspector.CommentType.Info)]
    public GameObject Content;
    [HeavyDutyInspector.Comment("天梯之鑰數量", HeavyDutyInspector.CommentType.Info)]
    public Text CrossKeyTxt;

    [HeavyDutyInspector.Comment("階級名", HeavyDutyInspector.CommentType.Info)]
    public Text LadderTxt;
    [HeavyDutyInspector.Comment("分區名", HeavyDutyInspector.CommentType.Info)]
    public Text AreaTxt;
    [HeavyDutyInspector.Comment("玩家排名", HeavyDutyInspector.CommentType.Info)]
    public Text UserRankTxt;
    [HeavyDutyInspector.Comment("玩家積分", HeavyDutyInspector.CommentType.Info)]
    public Text UserScoreTxt;
    [HeavyDutyInspector.Comment("下一階資訊", HeavyDutyInspector.CommentType.Info)]
    public Text NextLadderTxt;

    [HeavyDutyInspector.Comment("(前三名)排行榜名字", HeavyDutyInspector.CommentType.Info)]
    public Text[] TopRankName;
    [HeavyDutyInspector.Comment("(前三名)排行榜積分", HeavyDutyInspector.CommentType.Info)]
    public Text[] TopRankScore;
    [HeavyDutyInspector.Comment("(自己)排行榜名次", HeavyDutyInspector.CommentType.Info)]
    public Text[] SelfRankIndex;
    [HeavyDutyInspector.Comment("(自己)排行榜名字", HeavyDutyInspector.CommentType.Info)]
    public Text[] SelfRankName;
    [HeavyDutyInspector.Comment("(自己)排行榜積分", HeavyDutyInspector.CommentType.Info)]
    public Text[] SelfRankScore;

    [HeavyDutyInspector.Comment("(自己)位置標示", HeavyDutyInspector.CommentType.Info)]
    public GameObject[] SelfTarget;

    [HeavyDutyInspector.Comment("時間更新提醒", HeavyDutyInspector.CommentType.Info)]
    public Text UpdateTimeHint;

    [HeavyDutyInspector.Comment("分階形象圖", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.Image UIArea;
    public Sprite[] AreaSource;

    [HeavyDutyInspector.Comment("尋找對手按鈕", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.ButtonEx2 FindBtn;

    [HeavyDutyInspector.Comment("戰報廣播元件", HeavyDutyInspector.CommentType.Info)]
    public CrossReportBroadcast Broadcast;

    /// <summary>
    /// Parent given to addObject; shared with Broadcast and passed on to CrossRankUI when the rank
    /// button is pressed.
    /// </summary>
    private UnityEngine.GameObject TopObj;
    private int _areaId;

    //儲存頭上的Title物件 GP用
    private UnityEngine.GameObject _titleObj;

    //儲存鑰匙滿出來的時候彈出視窗的gameObject 讓返回鍵可以控制
    private UnityEngine.GameObject _resultRewardUI;

    [HeavyDutyInspector.Comment("玩家未進排行", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.Text OutOfRankTxt;
    [HeavyDutyInspector.Comment("玩家有進排行", HeavyDutyInspector.CommentType.Info)]
    public GameObject UserInRank;

    /// <summary>
    /// Loads the CrossMain prefab from Resources, adds it under parent and runs init on the new
    /// instance before returning it, so Broadcast.TopObj and the fixed texts are set before first
    /// use.
    /// </summary>
    public static GameObject addObject(GameObject parent)
    {
        GameObject prefab = Resources.Load("Cross/Prefab/CrossMain", typeof(GameObject)) as GameObject;
        GameObject NewObj = GameObjectExtension.ExAddChild(parent, prefab);

        NewObj.transform.GetComponent<CrossMain>().init(parent);
        return NewObj;
    }

    private void init(GameObject parent)
    {
        TopObj = parent;
        Broadcast.TopObj = TopObj;

        // These texts come from the Cross string table and are set once per instance, since
        // OnEnable does not touch them.
        OutOfRankTxt.text = PBSettingsV3.Cross.String[53].Msg;
        UpdateTimeHint.text = PBSettingsV3.Cross.String[67].Msg;
    }

    private void OnEnable()
    {
        // Without a server connection nothing is registered or fetched; OnDisable makes the same
        // check before unregistering.
        if (!NetManager.IsConnectToServer())
            return;

        // Content stays hidden until UpdaetUI has drawn the fetched data, so values from the
        // previous visit are not shown.
        Content.SetActive(false);

        GuideBook.GuideBookPointerData pointGuide = new GuideBook.GuideBookPointerData(GuideBook.MainPageType.FIGHT, GuideBook.SubPageType.Cross, 1);
        GuideOperatePanel.ChcekCreateOperate(MainControl.NowCanvas, GuideBook.SubPageType.Cross);
        // The title is kept so OnDisable can destroy it; each enable creates a new one with
        // OnReturn as its back action.
        _titleObj = UITitle.CreateTitle(this.gameObject, PBSettingsV3.Cross.String[11].Msg, OnReturn, pointGuide);

        // This first load does not touch updateCount; only CROSS_MAIN_UPDATE events go through
        // CheckQueue.
        GetUIInfo();

        // 戰報廣播
        ThisUIData.CrossLPEvent.AddCallback(LongPollingType.CROSS_REPORT, Broadcast.UpdateThisUI);

        // 個人資訊
        ThisUIData.CrossLPEvent.AddCallback(LongPollingType.CROSS_USER, ShowUserInfo);

        // 更新分數用的事件
        ThisUIData.CrossEvent.AddCallback(CrossDataType.CROSS_MAIN_UPDATE, CheckQueue);
    }

    private void OnDisable()
    {
        if (!NetManager.IsConnectToServer())
            return;

        ThisUIData.CrossLPEvent.RemoveCallback(LongPollingType.CROSS_REPORT, Broadcast.UpdateThisUI);
        ThisUIData.CrossLPEvent.RemoveCallback(LongPollingType.CROSS_USER, ShowUserInfo);

        ThisUIData.CrossEvent.RemoveCallback(CrossDataType.CROSS_MAIN_UPDATE, CheckQueue);
        Destroy(_titleObj);

        // Stopping the coroutines ends any fetch in flight, so the count is reset; a count left
        // above zero would keep CheckQueue from fetching on the next event.
        CoroutineV2.StopCoroutinesBy(this);
        updateCount = 0;
    }


    /// <summary>
    /// Number of CROSS_MAIN_UPDATE events not yet served; only the step from 0 to 1 starts a fetch,
    /// and CheckAgain consumes one per finished redraw.
    /// </summary>
    private int updateCount = 0;
    /// <summary>
    /// Example: event A raises the count to 1 and fetches, while events B and C arrive meanwhile
    /// and raise it to 3 without fetching. After the fetch CheckAgain drops it to 2 and fetches,
    /// then to 1 and fetches, then to 0 and stops, so three events give three refreshes in
    /// sequence.
    /// </summary>
    private void CheckQueue(object[] obj = null)
    {
        updateCount++;

        if (updateCount == 1)
            GetUIInfo();
    }


    /// <summary>
    /// 取得UI資訊(重要)
    /// </summary>
    private void GetUIInfo(object[] obj = null)
    {
        // Each flag on the shared data decides whether one request is added; the reward request is
        // only made while the step is REWARDS.
        List<IEnumerator> requestLists = new List<IEnumerator>();

        if (ThisUIData.UserInfoFlag)
            requestLists.Add(CrossController.GetCrossUserInfo());
        if (ThisUIData.RankTypeUpdate(CrossRankUpdateType.MAIN))
            requestLists.Add(CrossController.GetCrossRankInfo());
        if (ThisUIData.ReportUpdate)
            requestLists.Add(CrossController.GetCrossReportInfo(ThisUIData.ReportIdList));
        if (ThisUIData.Step == CrossStep.REWARDS)
            requestLists.Add(CrossController.GetCrossRewardsInfo(0));

        // CoroutineV2.Parallel receives an array, so the collected requests are copied over
        // element by element.
        IEnumerator[] lists = new IEnumerator[requestLists.Count];

        for (int i = 0; i < requestLists.Count; i++)
        {
            lists[i] = requestLists[i];
        }

        // With nothing stale the screen redraws at once from cached data, and any queued event is
        // handled synchronously through CheckAgain.
        if (lists.Length > 0)
        {
            CoroutineV2.Single(RequestInfo(lists)).Start(this);
        }
        else
        {
            UpdaetUI();
        }
    }

    private IEnumerator RequestInfo(IEnumerator[] requestLists)
    {
        // Waits for all requests together, then redraws once.
        yield return CoroutineV2.Parallel(requestLists).Start(this);
        UpdaetUI();
    }

    private void UpdaetUI()
    {
        // CheckAgain runs before drawing so a queued event starts its next fetch while this redraw
        // uses the data just received.
        CheckAgain();

        ShowUserInfo();
        ShowRewards();
        ShowReport();
        ShowRank();

        Content.SetActive(true);
    }

    private void ShowRank()
    {
        // If the main rank is still flagged stale at this point, it is fetched again before
        // drawing; otherwise the cached CrossMainRankLists are drawn at once.
        if (ThisUIData.RankTypeUpdate(CrossRankUpdateType.MAIN))
            CoroutineV2.Single(requestAreaInfo()).Start(this);
        else
            updateRankInfo();
    }

    /// <summary>
    /// Consumes one queued event; a count still above zero means more events came in during the
    /// fetch, so another round starts.
    /// </summary>
    private void CheckAgain()
    {
        if (updateCount > 0)
            updateCount--;
        if (updateCount > 0)
            GetUIInfo();

    }

    private void ShowReport()
    {
        Broadcast.UpdateThisUI();
    }

    /// <summary>
    /// 有東西可以取得才會顯示
    /// </summary>
    private void ShowRewards()
    {
        // The stored popup reference keeps later redraws from opening a second reward popup while
        // the first one still exists.
        if (ThisUIData.Step == CrossStep.REWARDS && _resultRewardUI == null)
            _resultRewardUI = CrossReceiveAwardsUI.addObject(ThisUIData.FinalReward, Broadcast);
    }

    private void ShowUserInfo(object[] obj = null)
    {
        // Called by UpdaetUI and also as the CROSS_USER long-poll callback, so it reads only the
        // cached UserInfo and makes no request.
        CrossInfoData userInfo = ThisUIData.UserInfo;
        int ladder = userInfo.Ladder;

        LadderTxt.text = PBSettingsV3.Cross[ladder].LadderName;
        AreaTxt.text = PBSettingsV3.Cross[ladder].AreaName;

        int areaNum = Convert.ToInt16(ladder.ToString().Substring(0, 1));
        // The first element of GetLadderArea is taken as a 1-based area number, e.g. area 1
        // selects AreaSource[0].
        UIArea.sprite = AreaSource[CrossController.GetLadderArea(userInfo.Ladder)[0] - 1];

        CrossKeyTxt.text = ThisUIData.UserInfo.Token.ToString();


        OutOfRankTxt.gameObject.SetActive(false);
        UserInRank.SetActive(false);

        // Rank 0 means the player is unranked, and the out-of-rank text replaces the rank block.
        if (userInfo.Rank == 0)
            OutOfRankTxt.gameObject.SetActive(true);
        else
        {
            UserInRank.SetActive(true);
            UserRankTxt.text = userInfo.Rank.ExFormatNumberWithComma();
        }
        UserScoreTxt.text = PBSettingsV3.Cross.String[27].Msg.ExCombineString(userInfo.Point.ExFormatNumberWithComma());

        // FindNextLadder returns -1 at the top ladder, which shows String[28]; otherwise the
        // points still needed are shown, e.g. NextScore 1500 with 1200 points shows 300.
        int nextLadder = PBSettingsV3.Cross.FindNextLadder(ladder);
        if (nextLadder == -1)
            NextLadderTxt.text = PBSettingsV3.Cross.String[28].Msg;
        else
            NextLadderTxt.text = PBSettingsV3.Cross.String[74].Msg.ExCombineString(PBSettingsV3.Cross[ladder].NextScore - userInfo.Point);

    }



    /// <summary>
    /// Each read builds a new delegate that returns to the main theme.
    /// </summary>
    public Action OnReturn
    {
        get
        {
            return delegate ()
            {
                CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.MainController));
            };
        }
    }

    /// <summary>
    /// 重讀的時候 顯示現在剩下的玩家鑰匙數量就好
    /// </summary>
    private void updateKeyNum(object[] param = null)
    {
        CrossKeyTxt.text = UserData.CrossKey + "/" + UserData.CrossKeyMax;

        bool haveKey = UserData.CrossKey != 0 ? true : false;
    }

    /// <summary>
    /// 介面實體資料儲存
    /// </summary>
    private CrossUIData ThisUIData
    {
        // The data is held by CrossController rather than by this component, so cached values and
        // update flags persist across disable and re-enable.
        get
        {
            return CrossController.ThisUIData;
        }
    }


    /// <summary>
    /// 取得排行資訊後，更新名字、積分
    /// </summary>
    private IEnumerator requestAreaInfo()
    {
        yield return CrossController.GetCrossRankInfo();
        updateRankInfo();
    }

    private void updateRankInfo()
    {
        // Entries 0 to 2 fill the top three rows and entries 3 to 5 fill the Self rows, so a
        // non-empty list needs at least six entries.
        List<CrossSimpleRankData> rankList = ThisUIData.CrossMainRankLists;

        // 清空文字
        ArrayExtension.ForEach(TopRankName, x => x.text = "-");
        // Every slot is reset first, so slots whose entry is Empty, or an empty list, keep these
        // placeholders.
        ArrayExtension.ForEach(TopRankScore, x => x.text = "0");
        ArrayExtension.ForEach(SelfRankName, x => x.text = "-");
        ArrayExtension.ForEach(SelfRankScore, x => x.text = "0");
        ArrayExtension.ForEach(SelfRankIndex, x => x.text = "-");
        ArrayExtension.ForEach(SelfTarget, x => x.SetActive(false));

        if (rankList.Count > 0)
        {
            int count = rankList.Count;

            for (int i = 0; i < 3; i++)
            {
                CrossSimpleRankData rank = rankList[i];

                // An Empty entry is skipped and its slot keeps the placeholder.
                if (rank.Empty)
                    continue;

                TopRankName[i].text = rank.UserName;
                TopRankScore[i].text = rank.Point.ExFormatNumberWithComma();
            }

            for (int i = 0; i < 3; i++)
            {
                CrossSimpleRankData rank = rankList[i + 3];

                if (rank.Empty)
                    continue;

                // The player's own row is found by comparing names with UserData.NickName; that
                // row gets the self color and its position marker.
                bool IsSelf = rank.UserName == UserData.NickName;

                // Color formats come from String[63] to String[66] and are combined with each
                // value through ExCombineString.
                string SelfColor = PBSettingsV3.Cross.String[63].Msg;
                string FullTxtColor = PBSettingsV3.Cross.String[64].Msg;
                string NameTxtColor = PBSettingsV3.Cross.String[65].Msg;
                string PointTxtColor = PBSettingsV3.Cross.String[66].Msg;

                string TxtColor = IsSelf ? SelfColor : FullTxtColor;
                string NameColor = IsSelf ? SelfColor : NameTxtColor;
                string PointColor = IsSelf ? SelfColor : PointTxtColor;

                // A row with rank 0 shows '-' as its index.
                string Idx = rank.Rank != 0 ? rank.Rank.ToString() : "-";

                SelfRankIndex[i].text = FullTxtColor.ExCombineString(Idx);
                SelfRankName[i].text = NameColor.ExCombineString(rank.UserName);
                SelfRankScore[i].text = PointColor.ExCombineString(rank.Point.ExFormatNumberWithComma());

                if (IsSelf)
                    SelfTarget[i].SetActive(true);
            }
        }
    }

    public void OnClickReward()
    {
        CrossRewardsUI.addObject(this.gameObject);
    }

    public void OnClickRank()
    {
        CrossRankUI.addObject(TopObj, this.gameObject);
    }

    // 準備戰鬥
    public void OnClickFind()
    {
        // The search only starts when BattleReadyController grants permission for the cross
        // controller; the target request runs with true and continues in afterFind.
        if (BattleReadyController.CheckBattlePermission(SID.CrossController))
        {
            CoroutineV2.Single(CrossController.GetCrossBattleTarget(true, afterFind)).Start(this);
        }
    }
    private void FindCancel()
    {
        CrossController.StopDelayCall();
        CoroutineV2.Single(CrossController.GetCrossBattleTarget(false, cancelSearch)).Start(this);
    }
    private void cancelSearch()
    { }

    private void afterFind()
    {
        CoroutineV2.StartCoroutine(CrossController.AfterFindTarget());
    }

    public void OnClickKeyMarget()
    {
        CommonMessage.createOkUI("企劃規畫中...");
    }
}
