/*
 * Builds the collection screen's card catalogue. InitialCardList walks every card key in the card
 * settings table and skips unreleased cards. It files HERO, GODBEAST and GODBEAST_NOBREAK cards
 * into one AllCardMenuData per star level from 1 to 5, keyed by card id. Collection status is not
 * stored. CollectionStruct.IsInCollection asks the registered CollectionUIData each time, and that
 * counts any card the book data does not report as new as collected. AllCardMenuData turns those
 * answers into counts and a completion percentage.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Common.Scripts.Datas.UIData;
using Common.Data;
using Common.Players;
using Common.Settings;
using Common.Settings.TablesV3;

public class AllCardMenuData
{
    public Dictionary<int, CollectionStruct> _cardMap;
    public AllCardMenuData(int nStar)
    {
        Star = nStar;
        _cardMap = new Dictionary<int, CollectionStruct>();
    }

    public Dictionary<int, CollectionStruct> CardMap
    {
        get
        {
            return _cardMap;
        }
    }
    public List<CollectionStruct> CardList
    {
        get
        {
            // A new list is built on every read, in the dictionary's value order, so callers may
            // change it without touching CardMap.
            return new List<CollectionStruct>(CardMap.Values);
        }
    }
    public int Star { get; private set; }
    public void Add(CollectionStruct playerStruct)
    {
        // The first entry for a card id wins; later duplicates are ignored, not overwritten.
        if (!CardMap.ContainsKey(playerStruct.Player.CardId))
        {
            CardMap[playerStruct.Player.CardId] = playerStruct;
        }
    }

    /// <summary>
    /// 卡片蒐集總數
    /// </summary>
    public int CollectNum
    {
        get
        {
            // Every read asks IsInCollection again for each card, which looks up the UI data and
            // book data each time.
            return (from c in CardList where c.IsInCollection select c).ToList().Count;
        }
    }

    /// <summary>
    /// 卡片蒐集缺少數量
    /// </summary>
    public int UmCollectNum
    {
        get
        {
            // This is the bucket size minus the collected count; with 9 cards and 7 collected, it
            // gives 2.
            return (CardMap.Count - CollectNum);
        }
    }
    public int Complete
    {
        get
        {
            int totalCard = CardMap.Count;
            // The division is done in integers before the result becomes a float: 7 of 9 gives
            // 700/9 = 77, so 77.0. A bucket with no cards (totalCard 0) makes this throw
            // DivideByZeroException.
            float percent = 100 * CollectNum / totalCard;
            return percent.ExRound();
        }
    }
}

public class CollectionStruct
{
    public Common.Players.PlayerBase Player;

    public CollectionStruct(Common.Players.PlayerBase player)
    {
        Player = player;
    }
    public bool IsInCollection
    {
        get
        {
            // The cast expects the UI data registered for CollectionController to be a
            // CollectionUIData; anything else throws InvalidCastException.
            CollectionUIData itemData = (CollectionUIData)PBDatas.UIDatas.UI(SID.CollectionController);
            return itemData.IsCollect(Player.CardId);
        }
    }
}

/// <summary>
/// 圖鑑界面事件
/// </summary>
public class CollectionMenuEvent : Common.Event.BaseEvent<CollectionEvenType>
{
}

namespace Assets.Common.Scripts.Datas.UIData
{
    /// <summary>
    /// 圖鑑UI資料
    /// </summary>
    public class CollectionUIData : BaseUIData
    {

        /// <summary>
        /// 當前顯示的處面
        /// </summary>
        private CollectionPageType _currentPage;

        /// <summary>
        /// 处理复杂交易的UI功能资料与事件
        /// </summary>
        private CollectionMenuEvent _menuEvent = new CollectionMenuEvent();

        /// <summary>
        /// 依星級分類的卡片資料
        /// </summary>

        public Dictionary<int, AllCardMenuData> _collectionMap;



        public SortData FilterData { get; set; }

        /// <summary>
        /// 处理复杂交易的UI功能资料与事件
        /// </summary>
        public CollectionMenuEvent MenuEvent
        {
            get
            {
                return _menuEvent;
            }
        }

        /// <summary>
        /// 當前顯示的處面
        /// </summary>
        public CollectionPageType CurrentPage
        {
            get
            {
                return _currentPage;
            }
        }

        /// <summary>
        /// 設置當前顯示的處面
        /// </summary>
        /// <param name="page">分頁</param>
        public void SetCurrPage(CollectionPageType page)
        {
            _currentPage = page;
        }

        /// <summary>
        /// 获取主程收滤过的伙伴列表
        /// </summary>
        public Json CollectCardList
        {
            get
            {
                return PBDatas.BookData.BookCardList;
            }
        }

        /// <summary>
        /// 是否為收集的卡片
        /// </summary>
        /// <param name="CID">伙伴</param>
        /// <returns>是否收集為true否則false</returns>
        public bool IsCollect(int CID)
        {
            // A card counts as collected exactly when the book data does not mark it as new.
            return !PBDatas.BookData.IsNewCard(CID);
        }

        /// <summary>
        /// 卡片配置档数据
        /// </summary>
        public CardTable.Row SettingsData { get; protected set; }

        public Dictionary<int, AllCardMenuData> CollectionMap
        {
            get
            {
                return _collectionMap;
            }
        }
        /// <summary>
        /// Each call replaces the filter and the whole map, discarding earlier buckets;
        /// CollectionMap is null until this has run once.
        /// </summary>
        public void InitialCardList()
        {
            FilterData = new SortData(SelectSort.STAR, false);
            _collectionMap = new Dictionary<int, AllCardMenuData>();
            for (int Star = 1; Star <= 5; ++Star)
            {
                // Only star levels 1 to 5 get buckets, so a card with any other Star value makes
                // CollectionMap[info.Star] throw KeyNotFoundException.
                CollectionMap[Star] = new AllCardMenuData(Star);
            }
           
            // 取得所有有效卡片，並將卡片放入對應的星星level中，以便後續過濾顯示
            foreach (var item in PBSettingsV3.Card.CardKyes)
            {
                // Keys go through Int16, so a key outside -32768 to 32767 throws
                // OverflowException.
                int CID = System.Convert.ToInt16(item);

                PlayerBase info = new PlayerBase(CID);
                // 判断伙伴是否上架
                if (!info.Release)
                {
                    continue;
                }
                // 只允許神主與神獸 存在 收集界面
                if (info.Kind == PlayerKind.HERO || info.Kind == PlayerKind.GODBEAST)
                {
                    CollectionStruct playerStruct = new CollectionStruct(info);
                    CollectionMap[info.Star].Add(playerStruct);
                }// 只允許神獸(無突破，算少數NPC)
                else if (info.Kind == PlayerKind.GODBEAST_NOBREAK)
                {
                    // GODBEAST_NOBREAK cards are filed the same way as heroes and god beasts; any
                    // other kind is left out of the catalogue.
                    CollectionStruct playerStruct = new CollectionStruct(info);
                    CollectionMap[info.Star].Add(playerStruct);
                }
            }
        }
    }
}
