/*
 * Queues and plays dialogue stories for map, chapter, hero and battle events. The Add…AndShow
 * coroutines use the settings tables and the user's story record to decide whether a story should
 * be shown. They add StoryItem entries to the static StoryList, report views to the server, and
 * then poll every frame until _end is set. CheckAndPlayStory starts the head of the list only when
 * no animation is running. When a story closes, StopCoroutineAndCallBack removes the head, runs
 * its callback and plays the next item; when the list is empty, it restores the canvas, runs the
 * final callback and sets _end. A NONE item plays nothing and only carries a callback through the
 * same removal step. All state is static and shared by every caller, including the single _end
 * flag.
 */
using System.Collections;
using System.Collections.Generic;
using Dialogue;
using UnityEngine;
using UnityEngine.UI;
using Common.Audio;
using Common.Data;
using Common.Settings;
using Common;
using static Common.Settings.TablesV3.DialogueTable;
using Engine.Utility;
using Engine.AudioV2;
using Engine.Datas;
using Engine.Net;
using Engine.Resource;
/// <summary>
/// StoryManager 的摘要描述
/// </summary>
public class StoryManager
{
    /// <summary>
    /// 現在播放中的View
    /// </summary>
    private static IStory currentStory
    {
        get;
        set;
    }

    /// <summary>
    /// 謙動畫撥放Story
    /// </summary>
    private static System.Action _finishCallBack;

    /// <summary>
    /// 現在的動畫Story
    /// </summary>
    // ReSharper disable once InconsistentNaming
    private static IEnumerator _currentAnimation;

    /// <summary>
    /// 報存現在的類型
    /// </summary>
    public static StoryType CurrentType
    {
        get;
        private set;
    }

    /// <summary>
    /// 若有章結束對話，這個是其對話id
    /// </summary>
    public static int MapStoryEndId { get; private set; }

    /// <summary>
    /// Path prefix for background pictures. StoryHeroPanelNew adds each picture's file name after
    /// it.
    /// </summary>
    public static string PIC_URL = "images/Story/";

    /// <summary>
    /// Name given to the story panel. SetBGActive skips a child with this name when it records
    /// canvas objects.
    /// </summary>
    public static string STORY_PANEL_NAME = "StoryPanel";


    #region 開始劇情

    /// <summary>
    ///     開始撥放章的 劇情
    /// </summary>
    /// <param name="progressType"></param>
    /// <param name="jigsawId"></param>
    /// <param name="forceShow"></param>
    /// <param name="finishCallBack"></param>
    /// <returns></returns>
    public static IEnumerator AddJigsawStoryAndShow(StoryProgressType progressType, int jigsawId,
        SubFootholdStoryData storyData, bool forceShow, string time = "",System.Action finishCallBack = null)
    {
        // _end is shared, so this resets the end flag for every coroutine still waiting on it.
        _end = false;
        var shownJigsawStory = false;
        var shownMapStory = false;
        var hasMap = false;

        var mapEndId = 0;
        var storyId = 0;
        // Type1 of 1 selects MAIN_LINE and 9 selects HERO. Any other foothold type only queues an
        // empty item, which runs finishCallBack without showing a story.
        if (PBSettingsV3.Map.Foothold[jigsawId].Type1 == 1)
        {
            CurrentType = StoryType.MAIN_LINE;
        }
        else if (PBSettingsV3.Map.Foothold[jigsawId].Type1 == 9)
        {
            CurrentType = StoryType.HERO;
        }
        else
        {
            AddEmptyStory(finishCallBack);
            yield break;
        }
        if (storyData == null)
        {
			//末对话了没强跳要发送给sever
			if (progressType == StoryProgressType.END && (forceShow == false))
			{
				// This report carries no story id, so no story record is written; only the HERO
				// request can be sent.
				CoroutineV2.StartCoroutine(SendStoryDataToServer(StoryManager.CurrentType, jigsawId, progressType,
					forceShow));
			}
			AddEmptyStory(finishCallBack);
			yield break;
        }
        // START uses the data's "s" id and any other progress uses its "e" id. A missing key gives
        // 0.
        storyId = progressType == StoryProgressType.START ? storyData.StartStoryId : storyData.EndStoryId;

        shownJigsawStory = PBDatas.UserData.IsInRecord(UserData.RecordType.STORY, storyId);


        mapEndId = GetMapEndStoryId(progressType, jigsawId);

        // A map story counts only when the map row exists and its StoryEnd id has a dialogue row.
        hasMap = PBSettingsV3.Map.ContainsRow(mapEndId) && PBSettingsV3.Dialogue.ContainsRow(PBSettingsV3.Map[mapEndId].StoryEnd);

        if (hasMap)
        {
            shownMapStory = PBDatas.UserData.IsInRecord(UserData.RecordType.STORY, PBSettingsV3.Map[mapEndId].StoryEnd);
        }

        // Skips when the jigsaw story and the map end story are each absent or already recorded,
        // and forceShow is false. For example, storyId 0 and mapEndId 0 with forceShow false queue
        // only an empty item. With forceShow true, this branch is never taken.
        if ((storyId == 0 || shownJigsawStory) && ((mapEndId == 0 || shownMapStory) && forceShow == false))
        {
			//末对话了没强跳要发送给sever
			if (storyId == 0 && (forceShow == false)&& (progressType == StoryProgressType.END))
			{
				CoroutineV2.StartCoroutine(SendStoryDataToServer(StoryManager.CurrentType, jigsawId, progressType,forceShow));
			}
			AddEmptyStory(finishCallBack);
            yield break;
        }

        // 若地圖有對話並且還沒有看過，我們就塞兩個劇情進去
        // 再來塞章節的，章節未體看到地圖，所以不塞進章節劇情
        if (mapEndId != 0 && !shownMapStory && hasMap)
        {
            if (storyId != 0)
            {
                // The jigsaw story is queued first and without a callback, so it plays before the
                // map end story.
                StoryList.Add(new StoryItem(CurrentType, storyId, forceShow, time));
            }
            // The map end story is only queued when not forced; on this path the caller's
            // finishCallBack is queued only when forced.
            if (forceShow == false)
            {
                StoryList.Add(new StoryItem(StoryType.MAP, PBSettingsV3.Map[mapEndId].StoryEnd, forceShow, time, () => FinishCallBack(forceShow), mapEndId));
                // Because the type is MAP, this call only writes the map end story to the record.
                CoroutineV2.StartCoroutine(SendStoryDataToServer(StoryType.MAP, jigsawId, progressType, forceShow, PBSettingsV3.Map[mapEndId].StoryEnd)); 
            }
            else
            {
                StoryList.Add(new StoryItem(StoryType.NONE, 0, forceShow, time, finishCallBack));
            }
            CoroutineV2.StartCoroutine(MainMenuController.ClearLastScene());
            CoroutineV2.StartCoroutine(SendStoryDataToServer(CurrentType, jigsawId, progressType, forceShow, storyId));
            // changeScene is true here, so the canvas objects that were moved away are put back
            // when the queue empties.
            CheckAndPlayStory(forceShow, true);
        }
        else
        {
            if (storyId != 0)
            {
                // Without a map end story, the caller's callback goes on the jigsaw story item
                // itself, or on an empty item when storyId is 0.
                StoryList.Add(new StoryItem(CurrentType, storyId, forceShow, time, finishCallBack));
                CoroutineV2.StartCoroutine(SendStoryDataToServer(CurrentType, jigsawId, progressType, forceShow, storyId));
            }
            else
            {
                AddEmptyStory(finishCallBack);
            }
            // If another story is still playing, this returns at once and the new item waits in
            // the list.
            CheckAndPlayStory(forceShow);
        }
        // Polls each frame until StopCoroutineAndCallBack empties the list and sets _end.
        while (!_end)
        {

            yield return new WaitForEndOfFrame();
        }
    }

    public static IEnumerator AddJigsawBattleStoryAndShow(SubFootholdStoryData storyData, bool forceShow, string time,
        System.Action finishCallBack = null)
    {
        _end = false;
        if (storyData == null)
        {
            // Null data queues an empty item and leaves CurrentType unchanged.
            AddEmptyStory(finishCallBack, forceShow);
            yield break;
        }
        CurrentType = StoryType.BATTLE;
        var totalStoryNum = storyData.TotalStoryCount;
        var dialogueSetId = 0;
        var keys = storyData.DataKeys;
        var parse = false;
        foreach (var s in keys)
        {
            int stepId;
            // Only numeric keys are steps. The "s" and "e" keys fail to parse and are skipped, as
            // are steps with id 0 or with no DialogueSet row.
            parse = int.TryParse(s, out stepId);
            if (parse)
            {
                dialogueSetId = storyData.StepStoryId(stepId);
                if (storyData.StepStoryId(stepId) == 0 || (!PBSettingsV3.Dialogue.DialogueSet.ContainsRow(dialogueSetId)))
                {
                    continue;
                }

                var dialogueCount = PBSettingsV3.Dialogue.DialogueSet[dialogueSetId].Dialogues.Count;
                // One dialogue of the set is picked at random for each step. Steps are queued in
                // the order of DataKeys.
                var randId = RandomEx.GetInt(0, dialogueCount);
                StoryList.Add(new StoryItem(CurrentType,
                    (int)PBSettingsV3.Dialogue.DialogueSet[dialogueSetId].Dialogues[randId], forceShow,
                    time));
            }
        }
        CheckAndPlayStory(forceShow);

        while (!_end)
        {
            yield return new WaitForEndOfFrame();
        }
    }

    private static void FinishCallBack(bool forceShow)
    {
        if (forceShow)
        {
            return;
        }
        // Used only as the map end story's callback. When that story is not forced, finishing it
        // shows the main menu theme.
        CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.MainMenuController));
    }

    /// <summary>
    ///     開始撥放Map 劇情
    /// </summary>
    /// <param name="mapId"></param>
    /// <param name="finishCallBack"></param>
    /// <returns></returns>
    public static IEnumerator AddMapStoryAndShow(StoryProgressType progressType, int mapId, bool forceShow = false,
        System.Action finishCallBack = null)
    {
        _end = false;
        var shown = false;
        var storyId = 0;

        CurrentType = StoryType.MAP;

        if (!PBSettingsV3.Map.ContainsRow(mapId))
        {
            AddEmptyStory(finishCallBack);
            yield break;
        }
        if (progressType == StoryProgressType.START)
        {
            storyId = PBSettingsV3.Map[mapId].StoryStart;
        }
        else
        {
            storyId = PBSettingsV3.Map[mapId].StoryEnd;
        }

        shown = PBDatas.UserData.IsInRecord(UserData.RecordType.STORY, storyId);

        // An empty item is queued when storyId is 0. It is also queued when not forced and either
        // _stroyStartId is 0 (it was last set by IsGoingToShowMapStory) or the story is already
        // recorded.
        if ((_stroyStartId == 0 || shown) && !forceShow || storyId == 0)
        {
            AddEmptyStory(finishCallBack);
            yield break;
        }

        StoryList.Add(new StoryItem(CurrentType, storyId, forceShow, string.Empty, finishCallBack));
        CoroutineV2.StartCoroutine(SendStoryDataToServer(CurrentType, mapId, progressType, forceShow, storyId));
        CheckAndPlayStory(forceShow, true);

        while (!_end)
        {
            yield return new WaitForEndOfFrame();
        }

    }

    private static void AddEmptyStory(System.Action finishCallBack,bool forceShow = false)
    {
        // The item stores forceShow, but it is played with forceShow false. If nothing else is
        // running, its callback runs at once through StopCoroutineAndCallBack.
        StoryList.Add(new StoryItem(StoryType.NONE, 0, forceShow, string.Empty, finishCallBack));
        CheckAndPlayStory(false);
    }

    /// <summary>
    /// 加入空的劇情
    /// </summary>
    /// <param name="sid"></param>
    private static void AddEmptyStory(SID sid)
    {
        
    }

    #endregion

    #region 播放動畫

    /// <summary>
    ///     播放最優先的劇情
    /// </summary>
    public static void CheckAndPlayStory(bool forceShow, bool changeScene = false)
    {
        // Nothing starts while the list is empty or another animation is set. A waiting item is
        // started later from StopCoroutineAndCallBack.
        if (StoryList.Count <= 0)
            return;

        //有動畫的時間位要播放新的
        if (_currentAnimation != null)
            return;

        var showItem = StoryList[0];

        // Each new head overwrites this; callbacks of earlier items are run as they are removed.
        _finishCallBack = showItem.FinishCallBack;

        //劇情
        switch (showItem.Story)
        {
            // Every playable type uses StoryHeroPanelNew. NONE leaves currentStory as it was.
            case StoryType.MAP:
            case StoryType.MAIN_LINE:
            case StoryType.HERO:
            case StoryType.SPECIAL:
            case StoryType.BATTLE:
                //劇情
                currentStory = StoryHeroPanelNew.Create(showItem.StoryId, forceShow);
                break;

            //補空的
            case StoryType.NONE:
                break;
        }

        if (showItem.Story == StoryType.NONE)
        {
            // A NONE item ends at once: the stop routine removes it and runs its callback as if a
            // story had finished.
            CoroutineV2.StartCoroutine(StopCoroutineAndCallBack());
            return;
        }

        _forceShow = forceShow;


        //動畫
        if (currentStory != null)
        {
            MainControl.Instance.ShowLoadingResMask();

            // PlayStory is an iterator, so this call only creates it. Its body first runs when the
            // coroutine is started below, after the music is set up.
            _currentAnimation = currentStory.PlayStory();

            MainControl.Instance.HideLoadingResMask();

            if (!_forceShow)
            {
                MainControl.Instance.SendLogEvent("Dialogue", "Watch", showItem.StoryId.ToString(), 5);
            }
            // _changeScene decides whether StopCoroutineAndCallBack puts the hidden canvas objects
            // back when the queue empties.
            if (changeScene || forceShow)
            {
                _changeScene = true;
            }
            else
            {
                _changeScene = false;
            }

            // A nonzero SoundId with a non-empty file name starts story music.
            // StopCoroutineAndCallBack stops the music when the queue ends.
            var sound = PBSettingsV3.Dialogue[showItem.StoryId].SoundId;
            if (sound != 0)
            {
                var file = PBSettingsV3.Dialogue.Sound[sound].Filename;
                var version = PBSettingsV3.Dialogue.Sound[sound].Version;
                if (file != string.Empty)
                {
                    AudioManagerV2.Play("musics/Story/" + file, version, AudioKind.Music);
                }
            }
            CoroutineV2.StartCoroutine(_currentAnimation);
        }
    }

    /// <summary>
    /// 判斷是否要刷新和強跳的劇情
    /// </summary>
    /// <param name="progressType"></param>
    /// <param name="mapId"></param>
    /// <returns></returns>
    public static bool IsGoingToShowMapStory(StoryProgressType progressType, int mapId)
    {
        bool shown = false;
        if (!PBSettingsV3.Map.ContainsRow(mapId))
        {
            return false;
        }

        if (progressType == StoryProgressType.START)
        {
            // As a side effect this sets _stroyStartId, which AddMapStoryAndShow reads later.
            _stroyStartId = PBSettingsV3.Map[mapId].StoryStart;
        }
        else
        {
            _stroyStartId = PBSettingsV3.Map[mapId].StoryEnd;
        }
        shown = PBDatas.UserData.IsInRecord(UserData.RecordType.STORY, _stroyStartId);
        // Returns true only for a nonzero story id that is not yet in the user's story record.
        if (_stroyStartId == 0 || shown)
        {
            return false;
        }
        return !shown;
    }
    #endregion

    #region 取消動畫

    /// <summary>
    /// 停止動畫
    /// </summary>
    public static void StopCoroutine()
    {
        //先停止現在的動畫
        if (_currentAnimation != null)
            CoroutineV2.StopCoroutine(_currentAnimation);
        // Cleared even when nothing was running, so CheckAndPlayStory can start the next item.
        _currentAnimation = null;
    }

    /// <summary>  
    ///     停止動畫和回調
    /// </summary>
    public static IEnumerator StopCoroutineAndCallBack(bool fadeout = false)
    {
        // Requires a non-empty StoryList, because it reads and then removes the head item.
        var forceShow = StoryList[0].ForceShow;
        var storyItem = StoryList[0];
        var canvas = MainControl.NowCanvas;
        var canvasGroup = canvas.GetComponent<CanvasGroup>();
        
        StopCoroutine();

        // 移除目前動畫
        StoryList.RemoveAt(0);

        // 若  StoryList 還有 Item ，就把他播完
        if (StoryList.Count > 0)
        {
            // While items remain, the removed item's own callback runs here and the next item
            // starts, with fadeout passed as its forceShow value.
            if (storyItem.FinishCallBack != null)
                storyItem.FinishCallBack();
            CheckAndPlayStory(fadeout);
            yield break;
        }

        //目前播放結束，回復原本場景
        if (fadeout && canvasGroup == null)
        {
            canvasGroup = canvas.AddComponent<CanvasGroup>();
        }
  
        PBAudio.StopMusic();
        
        // Canvas objects come back only if the last story was played with changeScene or forceShow
        // set.
        if (_changeScene)
        {
            SetBGActive(true);
        }


        //當動畫播放結束就會撥放
        if (_finishCallBack != null)
            _finishCallBack();
        // _finishCallBack was stored when the last item became head, so that item's callback runs
        // here rather than in the branch above.
        _finishCallBack = null;
        _end = true;

        // Clearing the snapshot lets the next story's SetBGActive record the canvas anew.
        StoryManager.ObjectsBG.Clear();
    }

    #endregion

    #region 資料傳給server
    private static IEnumerator SendStoryDataToServer(StoryType type, int data, StoryProgressType progress, bool forceShow, int storyId = -1)
    {
        // A story id is added to the user's story record only when one is given and the type is
        // not NONE.
        if (type != StoryType.NONE && storyId != -1)
        {
            yield return CoroutineV2.StartCoroutine(PBDatas.UserData.SetRecord(UserData.RecordType.STORY, storyId));
        }


        int TimelineType = 0;
        if (type == StoryType.HERO && !forceShow)
        {
            TimelineType = 3;
            // The hero is found through the foothold's Id1, then the battle's hero row.
            int heroBattle = PBSettingsV3.Map.Foothold[data].Id1;
            int hero = PBSettingsV3.FootholdBattle.Hero[heroBattle].HeroId;
            // The hundreds digit of the id gives the difficulty. For example, data 12345 gives 123
            // % 10 = 3, so the value sent is (3 - 1) × 2 plus the integer value of progress.
            int difficulty = (data / 100) % 10;

            var req393 = new RID393Request(TimelineType, hero, (difficulty - 1) * 2 + (int)progress);
            yield return NetManager.SendNoMask(req393);
        }
    }

    #endregion

    #region 背景物件

    /// <summary>
    /// 劇情播放時把畫布上的畫面物件移出，結束時再放回
    /// </summary>
    /// <param name="show">true 放回畫布，false 移出畫布</param>
    public static void SetBGActive(bool show)
    {
        GameObject canvas = MainControl.NowCanvas;

        if (canvas == null)
        {
            DebugEx.LogError("StoryManager Can't Find Canvas");
            return;
        }

        Transform canvasParent = canvas.transform.parent;

        //第一次先記錄畫布上顯示中的物件
        if (ObjectsBG.Count == 0)
        {
            // Only active children other than the story panel are recorded, and only while the
            // list is empty, so later calls move the same objects back and forth.
            for (int index = 0; index < canvas.transform.childCount; index++)
            {
                GameObject child = canvas.transform.GetChild(index).gameObject;
                if (child.activeInHierarchy && child.name != STORY_PANEL_NAME)
                {
                    ObjectsBG.Add(child);
                }
            }
        }

        // Destroyed objects compare equal to null in Unity and are dropped before anything is
        // moved.
        ObjectsBG.RemoveAll(x => x == null);
        ObjectsBG.ForEach(x =>
        {
            if (show)
            {
                // SetParent adds each object as the canvas's last child, so restored objects come
                // after any children added in the meantime.
                x.transform.SetParent(canvas.transform);
            }
            else
            {
                x.transform.SetParent(canvasParent);
            }
        });
    }

    #endregion

    #region 私有函式

    /// <summary>
    ///  對話的請求結構
    /// </summary>
    private class StoryItem
    {
        /// <summary>
        /// 類型
        /// </summary>
        public StoryType Story;
        /// <summary>
        ///對話的ID
        /// </summary>
        public int StoryId;

        /// <summary>
        /// 回調
        /// </summary>
        public System.Action FinishCallBack;

        /// <summary>
        /// mapId用來判斷是否需要發送給server
        /// </summary>
        public int MapId;

        /// <summary>
        /// 強制跳出
        /// </summary>
        public bool ForceShow;

        public StoryItem(StoryType storyType, int storyId, bool forceShow, string time = "", System.Action finishCallBack = null, int mapId = 0)
        {
            Story = storyType;
            StoryId = storyId;
            FinishCallBack = finishCallBack;
            MapId = mapId;
            ForceShow = forceShow;
            Time = time;
        }

        /// <summary>
        ///時間，這是吃天氣是要天氣切換早午晚
        /// </summary>
        public string Time{get; private set;}
    }
    /// <summary>
    /// 取得地圖結局文章Id，若task started地圖為結束者，會回傳結局Id
    /// </summary>
    /// <param name="type"></param>
    /// <param name="jigsawId"></param>
    /// <returns></returns>
    private static int GetMapEndStoryId(StoryProgressType type, int jigsawId)
    {
        // Only END progress on a jigsaw flagged Boss returns its map id. Every other case gives 0.
        if (type == StoryProgressType.END &&
            PBSettingsV3.Map.Jigsaw[jigsawId].Boss)
        {
            return PBSettingsV3.Map.Jigsaw[jigsawId].MapId;
        }
        return 0;
    }

    public static void ShowMain()
    {
	    var c0 = MainMenuController.ClearLastScene();
	    var c1 = MainMenuController.ShowTheme(SID.MapController);
	    // The last scene is cleared before the map theme is shown, in that order.
	    CoroutineV2.Serial(c0, c1).Start();
    }

    /// <summary>
    /// 取子町對話劇情
    /// </summary>
    /// <param name="subFoothouldId"></param>
    public static SubFootholdStoryData GetSubFootholdDialogueData(int subFoothouldId)
    {
        // Returns null when the sub foothold, its battle row or the battle's story JSON is
        // missing. The Add…AndShow methods treat null as no story.
        if (!PBSettingsV3.FootholdBattle.ListSub.ContainsRow(subFoothouldId))
        {
            return null;
        }
        int battleId = PBSettingsV3.FootholdBattle.ListSub[subFoothouldId].BattleId;

        if (!PBSettingsV3.Battle.ContainsRow(battleId))
        {
            return null;
        }
        if (PBSettingsV3.Battle[battleId].Story == null)
        {
            return null;
        }
        return new SubFootholdStoryData(PBSettingsV3.Battle[battleId].Story);
    }

    /// <summary>
    /// 解析章節的的劇情Json
    /// </summary>
    public class SubFootholdStoryData
    {
        private Json _data;
        public SubFootholdStoryData(Json data)
        {
            _data = data;
        }
        /// <summary>
        /// 戰前對話劇情Id
        /// </summary>
        public int StartStoryId
        {
            get
            {
                // Missing data or a missing "s" key gives 0, which callers read as no story.
                if (_data == null || _data.ContainsKey("s") == false)
                {
                    return 0;
                }
                return (int)_data["s"];
            }
        }
        /// <summary>
        /// 戰後對話劇情Id
        /// </summary>
        public int EndStoryId
        {
            get
            {
                if (_data == null || _data.ContainsKey("e") == false)
                {
                    return 0;
                }
                return (int)_data["e"];
            }
        }

        /// <summary>
        /// 總共劇情數量
        /// </summary>
        public int TotalStoryCount
        {
            get
            {
                // Counts every key, including "s" and "e", not only the numbered steps. Requires
                // non-null data.
                return _data.Count;
            }
        }
        /// <summary>
        /// Key的集合
        /// </summary>
        public string[] DataKeys
        {
            get
            {
                return _data.Keys;
            }
        }

        /// <summary>
        /// 關聯stepId關聯到的對話ID
        /// </summary>
        /// <param name="step"></param>
        /// <returns></returns>
        public int StepStoryId(int step)
        {
            if (_data == null || _data.ContainsKey(step.ToString()) == false)
            {
                return 0;
            }

            // Steps are keyed by their decimal string. For example, step 2 reads the key "2".
            return (int)_data[step.ToString()];
        }
    }
    #endregion

    #region 劇情小地方

    /// <summary>
    /// 有動畫在撥放
    /// </summary>
    private static bool _changeScene = false;

    /// <summary>
    /// 強制顯示
    /// </summary>
    private static bool _forceShow = false;

    /// <summary>
    /// 改成非同步，所以判斷是否結束
    /// </summary>
    private static bool _end;

    /// <summary>
    /// 存放隱藏物件
    /// </summary>
    private static List<GameObject> ObjectsBG = new List<GameObject>();

    /// <summary>
    /// 存放劇情
    /// </summary>
    private static List<StoryItem> StoryList = new List<StoryItem>();
    /// <summary>
    /// 開始劇情對話Id，在addmapstroty內的函式有修改過
    /// </summary>
    private static int _stroyStartId = 0;

    #endregion
}
