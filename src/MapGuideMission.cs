/*
 * Shows and hides the map's guide mission panel. Show fills the title, content, progress, two
 * reward icons and the Go and Receive buttons from the guide task row and the MapUIData
 * achievement info. Close runs Closing, which plays the exit animation and deactivates the panel.
 * The ShowGuideMission flag in MapUIData is shared with Closing and MapGuideMissionIcon, and it
 * decides which animation plays. Receiving a reward sends a request, stores the next mission id,
 * runs Show again and dispatches STOP_SHINE.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Common.Data;
using Common.Settings;
using Assets.Common.Scripts.Datas.UIData;
using Common.Resource;
using Engine.Net;
using HeavyDutyInspector;


using Assets.Common.Scripts.Datas;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using DG.Tweening;

public class MapGuideMission : MonoBehaviour
{
    [Comment("完成度", CommentType.Info)]
    public Text TxtProgress;

    [Comment("標題", CommentType.Info)]
    public Text TxtTitle;

    [Comment("內文", CommentType.Info)]
    public Text TxtContent;

    [Comment("領取鈕", CommentType.Info)]
    public ButtonEx2 BtnReceive;

    [Comment("前往紐", CommentType.Info)]
    public ButtonEx2 BtnGo;

    [Comment("獎勵物件容器", CommentType.Info)]
    public GameObject[] GObjReward;

    [Comment("彈跳動畫", CommentType.Info)]
    public Animator AniWindow;

    private int _id = -1;
    private AchieveUnlockType _unlockType;
    private Coroutine _animationCoroutine;
    /// <summary>
    /// Resolved on every access through an 'as' cast, so the map controller's UI data must be a
    /// MapUIData for the members below to work.
    /// </summary>
    private MapUIData ThisUIData { get { return PBDatas.UIDatas.UI(SID.MapController) as MapUIData; } }
    private bool startCount;
    private ITimer _pullInTimer;

    static GuideBook.GuideBookPointerData _gbPointerData = new GuideBook.GuideBookPointerData(GuideBook.MainPageType.BATTLE, GuideBook.SubPageType.Battle_Competitor, 1);


    void Awake()
    {
        gameObject.SetActive(false);
        startCount = false;
    }

    void OnDestroy()
    {
        startCount = false;
    }

    /// <summary>
    /// 顯示導引任務訊息介面
    /// </summary>
    /// <param name="id">導引任務項目ID</param>
    public void Show(int id)
    {
        if (!PBSettingsV3.GuideTask.ContainsRow(id))
        {
            Close();
            DebugEx.LogWarning("要顯示不存在的導引任務 id:" + id);
            return;
        }
        _id = id;

        //目前的導引任務成就
        int guideMissionAchieveId = ThisUIData.GuideMissionAchieveId;
        // Without a current guide achievement, Show stops here after storing _id, and the texts
        // and visibility stay as they were.
        if (guideMissionAchieveId == 0)
        {

            return;
        }

        //成就內文
        int desId = PBSettingsV3.GuideTask[id].TitleId;
        TxtTitle.text = PBSettingsV3.String[desId].Msg;

        //取得成就類型
        _unlockType = PBSettingsV3.Achievement[guideMissionAchieveId].GetUnlockType(1);

        //成就是否解開
        bool solved = ThisUIData.AchieveInfo.Solve;

        //取得需求數
        int needNum = ThisUIData.AchieveInfo.DefaultNum;

        //取得目前的ServerData
        Json serverData = null;
        // A solved achievement shows the target itself, so needNum 5 gives "5/5". An unsolved one
        // known to AchieveData shows ServerData, for example "3/5". Otherwise the numerator stays
        // null and a warning is logged.
        if (solved)
        {//如果成就解開則顯示需求數
            serverData = needNum;
        }
        else if (PBDatas.AchieveData.GetAchieveInfo(guideMissionAchieveId) != null)
        {//如果成就尚未解開則顯示目前達成數
            serverData = ThisUIData.AchieveInfo.ServerData;
        }
        else
        {
            DebugEx.LogWarning("導引任務 ID 不在已觸發任務的成就列表中");
        }

        //成就內容
        TxtContent.text = ThisUIData.AchieveInfo.ConditionStr;

        //獎勵
        List<IResourceItem> rewardIconList = new List<IResourceItem>();
        // Each reward is a Json array: index 0 is cast to ResourceItemType, then indices 2 and 1
        // are passed in that order.
        Json ResourceInfo = PBSettingsV3.GuideTask[id].Reward1;
        IResourceItem item = PBResource.GetResoureItemFromPackage((ResourceItemType)(int)ResourceInfo[0], (int)ResourceInfo[2], (int)ResourceInfo[1]);
        rewardIconList.Add(item);
        ResourceInfo = PBSettingsV3.GuideTask[id].Reward2;
        item = PBResource.GetResoureItemFromPackage((ResourceItemType)(int)ResourceInfo[0], (int)ResourceInfo[2], (int)ResourceInfo[1]);
        rewardIconList.Add(item);

        // Every container is emptied before the two new icons are added, so GObjReward needs at
        // least two entries.
        GObjReward.ForEach(x => x.ExRemoveAllChildren());
        if (rewardIconList.Count > 0) rewardIconList[0].AddIconObj(GObjReward[0]);
        if (rewardIconList.Count > 1) rewardIconList[1].AddIconObj(GObjReward[1]);

        //數量
        TxtProgress.text = (string)serverData + "/" + needNum;

        //前往按鈕可用
        if (_unlockType == AchieveUnlockType.MultiplePassJigsaw && needNum == 1)
        {
            BtnGo.gameObject.SetActive(!solved);
        }
        else
        {
            BtnGo.gameObject.SetActive(ThisUIData.AchieveInfo.Hyperlink && !solved);
        }

        //領取按鈕可用
        BtnReceive.gameObject.SetActive(solved);

        //顯示
        gameObject.SetActive(true);
        // The open animation plays only while the flag is false, so running Show on an already
        // open panel, as after a reward, just refreshes it.
        if (!ThisUIData.ShowGuideMission) AniWindow.Play("GuideMissionInfoOpen");
        ThisUIData.ShowGuideMission = true;
    }

    /// <summary>
    /// 關閉導引任務訊息介面
    /// </summary>
    public void Close()
    {
        if (gameObject.activeInHierarchy)
            _animationCoroutine = StartCoroutine(Closing());
    }

    IEnumerator Closing()
    {
        // The close animation and its half-second wait happen only if the panel was marked shown;
        // the flag is cleared either way.
        if (ThisUIData.ShowGuideMission)
        {
            AniWindow.Play("GuideMissionInfoClose");
            yield return new WaitForSeconds(.5f);
        }

        ThisUIData.ShowGuideMission = false;
        gameObject.SetActive(false);

        if (_animationCoroutine != null)
        {
            StopCoroutine(_animationCoroutine);
        }
    }

    public void OnClickGo()
    {
        ThisUIData.AchieveInfo.ClickGo();
    }

    public void OnClickReceive()
    {
        CoroutineV2.StartCoroutine(GetGuideMissionReward());
    }

    public void OnClieckExpaint()
    {
        GuideBook.GuideBookController.Show(_gbPointerData.MainPage, _gbPointerData.SubPage, _gbPointerData.PageNumber);
    }

    /// <summary>
    /// 領取導引任務獎勵
    /// </summary>
    IEnumerator GetGuideMissionReward()
    {
        var req = new RID251Request();
        yield return NetManager.Send(req);
        // Status 0 advances the mission: "n" becomes the new mission id, "r" is added as
        // resources, and Show redraws the panel. Status 11 shows a message, and any other status
        // does nothing.
        if (req.IsResultCorrect())
        {
            switch (req.Status)
            {
                case 0:
                    ThisUIData.GuideMissionId = (int)req.Result["n"];
                    PBResource.ExAddResourceItemsFromServer(req.Result["r"], true);
                    Show(ThisUIData.GuideMissionId);
                    // Lets MapGuideMissionIcon and other listeners refresh the guide mission
                    // shine; the last argument is true when the current sub UI is not the map.
                    PBDatas.MainMenuData.Event.DispatchCallback(MainMenuEventType.STOP_SHINE, MainMenuBtnShineType.GUIDE_MISSION, PBStage.SubUISID != SID.MapController);
                    break;
                case 11:
                    CommonMessage.createOkUI("任務尚未達成");
                    break;
            }
        }
    }
}
