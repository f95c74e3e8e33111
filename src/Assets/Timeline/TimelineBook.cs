/*
 * Shows one timeline event as an open book: the left side holds the date, season icon and either
 * the event name or a hero card, and the right side shows one page from ObjRight chosen by event
 * type. SetData sets the previous and next arrows and passes the chosen event to the single-event
 * SetData overload. The UpdateUI override resets _storyType, then the switch sets _storyType,
 * _rightPage, _mapId and _jigsawId for the event type, and only the selected right page is shown
 * and filled. When the story button is clicked, GoShowStory reads those fields, so UpdateUI must
 * run before OnClickPlayStory. Each finished story restores the city background music through
 * FinishStory.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System.Linq;
using Common.Players;
using Common.Settings;
using HeavyDutyInspector;
using PBSettingsV3 = Common.Settings.PBSettingsV3;
using Common.Audio;
using Common;



namespace Assets.Timeline
{
    /// <summary>
    /// 單一年月的精彩時刻
    /// </summary>
    public class TimelineBook : TimelineEventItem
    {
        [Comment("季節圖示", CommentType.Info)]
        public Image ImgSeason;
        /// <summary>
        /// Indexed by season value minus one; see UpdateUI.
        /// </summary>
        [Comment("季節icon", CommentType.Info)]
        public Sprite[] SpSeason;
        /// <summary>
        /// Indexed by the integer value of TimelineBookRightPage. UpdateUI hides every entry and
        /// then shows only ObjRight[(int)_rightPage].
        /// </summary>
        [Comment("右方物件 \n 0.劇情觀看 1.沒劇情時顯示文字 2.天梯 3.獲得拼圖 4.英雄覺醒 5.大事記", CommentType.Info)]
        public TimelineBookRightPageBase[] ObjRight;
        [Comment("劇情按鈕", CommentType.Info)]
        public GameObject BtnStory;
        [Comment("劇情按鈕動畫", CommentType.Info)]
        public Animator AniBtnStory;
        [Comment("劇情按鈕標題", CommentType.Info)]
        public Text TxStoryTitle;
        [Comment("上一本", CommentType.Info)]
        public GameObject ObjPrev;
        [Comment("下一本", CommentType.Info)]
        public GameObject ObjNext;
        [Comment("天梯階級名稱", CommentType.Info)]
        public Text CrossTitle;
        [Comment("天梯名次", CommentType.Info)]
        public Text CrossNo;
        [Comment("小卡物件容器", CommentType.Info)]
        public GameObject ObjSmallCard;
        [Comment("小卡英雄名稱", CommentType.Info)]
        public Text TxHeroName;


        /// <summary>
        /// 故事類型
        /// </summary>
        StoryType _storyType;
        /// <summary>
        /// 右方類型
        /// </summary>
        TimelineBookRightPage _rightPage;
        /// <summary>
        /// 拼圖id
        /// </summary>
        int _jigsawId = -1;
        /// <summary>
        /// 地圖id
        /// </summary>
        int _mapId = -1;

        /// <summary>
        /// 故事類型 canbe null
        /// </summary>
        public StoryType StoryType
        {
            // Stays NONE for NOTICE, CROSS, CENTURY and AWAKE events, and for MEET with card id 0,
            // so GoShowStory plays nothing for them.
            get
            {
                return _storyType;
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        void Initialize()
        {
            //排除 要播放的劇情類型
            _storyType = StoryType.NONE;
        }

        /// <summary>
        /// 設定資料
        /// </summary>
        /// <param name="index"></param>
        /// <param name="infoList"></param>
        public void SetData(int index, List<TimelineEventItemInfo> infoList)
        {
            //索引等於
            ObjPrev.SetActive(infoList.Count > 0 && index != 0);
            //索引不等於
            ObjNext.SetActive(infoList.Count > 0 && index != infoList.Count - 1);

            // The arrows hide at the ends of the list. With three events, index 0 hides ObjPrev,
            // index 2 hides ObjNext and index 1 shows both.
            SetData(index, infoList[index]);
        }

        /// <summary>
        /// 更新UI
        /// </summary>
        protected override void UpdateUI()
        {
            // Only _storyType is reset here; _mapId and _jigsawId keep their values from the
            // previous event until a case below overwrites them.
            Initialize();

            // The next line formats the text TxSeason holds after the base update, so the base
            // call must come first.
            base.UpdateUI();

            //有日期
            TxSeason.text = _info.Season != TimelineSeason.NONE ? string.Format(PBSettingsV3.String[1824].Msg, TxSeason.text) : string.Empty;
            // Season values start at 1 for the first icon, so season 1 uses SpSeason[0]. Any value
            // outside 1..SpSeason.Length hides the image.
            int index = (int)_info.Season - 1;
            //如果有設定此項目的季節於範圍內
            if(index >= 0 && index < SpSeason.Length)
            {
                ImgSeason.sprite = SpSeason[index];
                ImgSeason.gameObject.SetActive(true);
            }
            else
            {
                ImgSeason.gameObject.SetActive(false);
            }

            //反向設定
            foreach (var item in ObjRight)
            {
                // Every right page is hidden first, so only the one picked by the switch is
                // visible afterwards.
                item.SetActive(false);
            }

            // The left side defaults to the plain event name; MEET and AWAKE switch it to the hero
            // card and hero name.
            TxName.gameObject.SetActive(true);
            TxHeroName.gameObject.SetActive(false);
            ObjSmallCard.SetActive(false);

            switch (_info.Type)
            {
                //0	new TimelineInfo(年,月,季節Id, 事件類型, 地圖Id), //探索地圖
                case TimelineEventType.DISCOVER:
                    _mapId = _info.Data[0];
                    _storyType = StoryType.MAP;
                    // A map whose StoryStart is 0 has no opening story, so the right page shows
                    // the map's text instead of a play button.
                    if (PBSettingsV3.Map[_mapId].StoryStart == 0)
                    {
                        _rightPage = TimelineBookRightPage.STRING;
                    }
                    else
                    {
                        _rightPage = TimelineBookRightPage.STORY;
                    }
                    break;
                //1	new TimelineInfo(年,月,季節Id, 事件類型, 地圖Id), //征服地圖
                case TimelineEventType.FINISH:
                    _mapId = _info.Data[0];
                    _storyType = StoryType.MAP;
                    // Same choice as DISCOVER, using the map's StoryEnd for the closing story.
                    if (PBSettingsV3.Map[_mapId].StoryEnd == 0)
                    {
                        _rightPage = TimelineBookRightPage.STRING;
                    }
                    else
                    {
                        _rightPage = TimelineBookRightPage.STORY;
                    }
                    break;
                //2	new TimelineInfo(年,月,季節Id, 事件類型), //獲得拼圖提示
                case TimelineEventType.NOTICE:
                    _rightPage = TimelineBookRightPage.JIGSAW;
                    break;
                //3	new TimelineInfo(年,月,季節Id, 事件類型), //腳色覺醒
                case TimelineEventType.MEET:
                    // A nonzero card id builds a PlayerBase and records its jigsaw id, which
                    // GoShowStory uses to find the hero's chapters.
                    int cardId = _info.Data[0];
                    if(cardId != 0)
                    {
                        var player = new PlayerBase(cardId);
                        _jigsawId = player.PlayerJigsaw;
                        _storyType = StoryType.HERO;
                        // An existing small card under ObjSmallCard is reset rather than replaced,
                        // so repeated updates keep a single card.
                        var smallCard = ObjSmallCard.GetComponentInChildren<PlayerSmallCardV2>();

                        if (smallCard == null)
                            player.AddSmallCardObj(ObjSmallCard);
                        else
                            smallCard.ResetUI(player);
                    }

                    ObjSmallCard.SetActive(true);
                    TxName.gameObject.SetActive(false);
                    TxHeroName.gameObject.SetActive(true);
                    TxHeroName.text = PBSettingsV3.Card[_info.Data[0]].Name;
                    _rightPage = TimelineBookRightPage.STORY;
                    break;
                //4	new TimelineInfo(年,月,季節Id, 事件類型, 拼圖關帶Id), //整備結束
                case TimelineEventType.BREAK:
                    // Data[0] is the jigsaw id that GoShowStory's MAIN_LINE branch uses to find
                    // the dialogue data.
                    _jigsawId = _info.Data[0];
                    _storyType = StoryType.MAIN_LINE;
                    _rightPage = TimelineBookRightPage.STORY;
                    break;
                //5	new TimelineInfo(年,月,季節Id, 事件類型, 天梯Id, 名次), //天梯頒獎
                case TimelineEventType.CROSS:
                    _rightPage = TimelineBookRightPage.CROSS;
                    break;
                //6	new TimelineInfo(年,月,季節Id, 事件類型, 演出Id), //世紀大事
                case TimelineEventType.CENTURY:
                    _rightPage = TimelineBookRightPage.AD;
                    break;
                //7 new TimelineInfo(年, 月, 季節Id, 事件類型, 腳色Id, 天賦石Id)
                case TimelineEventType.AWAKE:
                    cardId = _info.Data[0];
                    if (cardId != 0)
                    {
                        int petrifactionType = _info.Data[1];
                        // Data[1] is passed both as is and as a single bit; for example, 3 gives 1
                        // << 2 = 4.
                        var player = new PlayerBase(cardId, 1, 1, petrifactionType, 1 << (petrifactionType - 1));
                        var smallCard = ObjSmallCard.GetComponentInChildren<PlayerSmallCardV2>();

                        if (smallCard == null)
                            player.AddSmallCardObj(ObjSmallCard);
                        else
                            smallCard.ResetUI(player);
                    }

                    ObjSmallCard.SetActive(true);
                    TxName.gameObject.SetActive(false);
                    TxHeroName.gameObject.SetActive(true);
                    TxHeroName.text = PBSettingsV3.Card[_info.Data[0]].Name;
                    // _storyType is left at NONE here, so the awake page has no story to play.
                    _rightPage = TimelineBookRightPage.AWAKE;
                    break;
                default:
                    break;
            }

            TxStoryTitle.text = PBSettingsV3.String[1826].Msg; //看劇情

            this.gameObject.SetActive(true);
            // The root object is activated before the chosen page is shown and filled with this
            // event's data.
            ObjRight[(int)_rightPage].SetActive(true);
            ObjRight[(int)_rightPage].UpdateUI(_info);
        }

        /// <summary>
        /// Overridden empty so the base class does not reposition the name on this page.
        /// </summary>
        protected override void SetNamePosition()
        {
            //別動他 = =  因為這一頁讓TimelineBook接手了 比較難搞
        }

        /// <summary>
        /// Passed as the finish callback to the story players, so the city music returns after a
        /// story ends.
        /// </summary>
        void FinishStory()
        {
            PBAudio.Play(AudioID.BG_City);
        }

        /// <summary>
        /// 按下播放劇情
        /// </summary>
        public void OnClickPlayStory()
        {
            // Starts GoShowStory, which depends on the state UpdateUI stored for the current
            // event.
            CoroutineV2.StartCoroutine(GoShowStory());
        }

        /// <summary>
        /// 關閉
        /// </summary>
        public void OnClickClose()
        {
            // Only hides the book; the stored story state is kept for the next UpdateUI.
            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// 執行劇情
        /// </summary>
        IEnumerator GoShowStory()
        {
            AniBtnStory.enabled = true;
            // The short wait after this lets the press animation start before the story takes
            // over.
            AniBtnStory.Play("Pressed");
            //稍候播放
            yield return new WaitForSeconds(0.05f);
            //檢查一次類型
            switch (StoryType)
            {
                //地圖
                case StoryType.MAP:
                    // DISCOVER plays the map's start story and FINISH plays its end story, both
                    // for the _mapId stored by UpdateUI.
                    if (_info.Type == TimelineEventType.DISCOVER)
                    {
                        CoroutineV2.StartCoroutine(StoryManager.AddMapStoryAndShow(StoryProgressType.START, _mapId, true, FinishStory));
                    }
                    else if (_info.Type == TimelineEventType.FINISH)
                    {
                        CoroutineV2.StartCoroutine(StoryManager.AddMapStoryAndShow(StoryProgressType.END, _mapId, true, FinishStory));
                    }
                    break;
                //拼圖
                case StoryType.MAIN_LINE:
                    // The first BattleSet entry of the jigsaw's foothold battle gives the
                    // sub-jigsaw whose dialogue data feeds the start, battle and end stories. Only
                    // the end story receives FinishStory.
                    int subJigsawId = PBSettingsV3.FootholdBattle.List[_jigsawId].BattleSet[0];
                    var storyData = StoryManager.GetSubFootholdDialogueData(subJigsawId);
                    //播放劇情
                    CoroutineV2.Parallel(
                        StoryManager.AddJigsawStoryAndShow(StoryProgressType.START, _jigsawId, storyData, true),
                        StoryManager.AddJigsawBattleStoryAndShow(storyData, true, string.Empty),
                        StoryManager.AddJigsawStoryAndShow(StoryProgressType.END, _jigsawId, storyData, true, finishCallBack: FinishStory)
                        ).Start();
                    break;
                case StoryType.HERO:
                    // Data[1] is a progress count, and a value of 0 or less plays nothing.
                    int data = _info.Data[1];
                    if(data <= 0)
                        break;

                    // Each chapter spans two progress steps. Data 1 gives step 0 with only its
                    // start story; data 2 plays chapter 0 in full; data 3 adds chapter 1's start;
                    // data 4 plays both chapters in full.
                    int step = (data - 1) / 2;

                    List<IEnumerator> listStories = new List<IEnumerator>();

                    for (var i = 0; i <= step; i++)
                    {
                        // Chapter i reads foothold battle entry _jigsawId + 100 * i; for example,
                        // jigsaw 1200 with i = 1 reads 1300. The start and end stories still take
                        // _jigsawId.
                        int subJigsawId2 = PBSettingsV3.FootholdBattle.List[ _jigsawId + 100 * i].BattleSet[0];
                        var storyData2 = StoryManager.GetSubFootholdDialogueData(subJigsawId2);
                        listStories.Add(StoryManager.AddJigsawStoryAndShow(StoryProgressType.START, _jigsawId, storyData2, true));

                        if (data >= (i + 1) * 2)
                        {
                            listStories.Add(StoryManager.AddJigsawBattleStoryAndShow(storyData2, true, string.Empty));
                            listStories.Add(StoryManager.AddJigsawStoryAndShow(StoryProgressType.END, _jigsawId, storyData2, true, finishCallBack: FinishStory));
                        }
                    }

                    // Every collected coroutine goes into one Parallel call, and each fully
                    // reached chapter's end story carries FinishStory.
                    CoroutineV2.Parallel(listStories.ToArray()).Start();
                    break;
                default:
                    // NONE and any other type leave without playing anything.
                    yield break;
            }
        }

    }
}
