/*
 * Builds the hero-exchange card lists and reports, per card, how many chips the user owns and
 * whether the card can be combined. InitialCardList reads every card key from settings and keeps
 * only released cards. It files heroes by star into pages 1 to 3 and god-beast kinds into OTHER,
 * and CardListByType then returns one of those lists. Each ExChangeStruct reads its chip counts
 * live from user data, and IsInCollection looks this class up through the UI data registry to ask
 * the book data.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


using Common.Players;
using Common.Settings.TablesV3;


/// <summary>
/// Wraps one PlayerBase. Every property reads settings or user data on each access, so the values
/// follow the current inventory without a refresh.
/// </summary>
public class ExChangeStruct
{
    public PlayerBase Player;
    public ExChangeStruct(PlayerBase player)
    {
        Player = player;
    }

    public int CID
    {
        get { return Player.CardId; }
    }
    public IResourceItem Chip
    {
        get { return Common.Resource.PBResource.GetResoureItemFromPackage(ResourceItemType.HERO_CHIP, OwnHeroChip, CID); }
    }
    public bool IsInCollection
    {
        get { return ((Assets.Common.Scripts.Datas.UIData.HeroExchangeUIData)Common.Data.PBDatas.UIDatas.UI(SID.HeroExchangeController)).IsCollect(Player.CardId); }
    }
    public int OwnHeroChip
    {
        get
        {
            return Common.Data.PBDatas.UserData.GetHeroChipItemNum(Player.CardId);
        }
    }

    /// <summary>
    /// 我所擁有的通用碎片
    /// </summary>
    public int OwnCommonChipByStar
    {
        get
        {
            return Common.Data.PBDatas.UserData.GetCommonChipItemNum(Player.Star);
        }
    }

    /// <summary>
    /// 在這一張卡的生命週期中,可以使用的最大通用碎片量上限
    /// </summary>
    public int CommonChipBeUseLimit
    {
        get
        {
            return Player.CommonChipMax;
        }
    }

    /// <summary>
    /// This is the number of hero-specific chips the card always needs, because common chips may
    /// cover at most CommonChipMax of the HeroChipMax total.
    /// </summary>
    public int BaseHeroChipNedded
    {
        get
        {
            return Player.HeroChipMax - Player.CommonChipMax;
        }
    }

    /// <summary>
    /// 可以合成
    /// </summary>
    public bool Combination
    {
        get
        {
            if (Player.HeroChipMax == 0) return false;
            return CombinationMethod(OwnHeroChip, OwnCommonChipByStar);
        }
    }

    /// <summary>
    /// Own chips alone are enough once they reach HeroChipMax. Otherwise the shortfall must be no
    /// more than CommonChipMax and must be covered by commonChip. Example with HeroChipMax 50 and
    /// CommonChipMax 10: heroChip 42 leaves a shortfall of 8, so commonChip of 8 or more gives
    /// true. heroChip 30 leaves a shortfall of 20, which exceeds 10, so the result is false
    /// whatever commonChip is. A HeroChipMax of 0 is never combinable.
    /// </summary>
    public bool CombinationMethod(int heroChip, int commonChip)
    {
        if (Player.HeroChipMax == 0) return false;
        if (heroChip >= Player.HeroChipMax) return true;
        
        int chipNeedle = Player.HeroChipMax - heroChip;
        if (chipNeedle > Player.CommonChipMax) return false;
        if (commonChip >= chipNeedle) return true;
        return false;
    }
}

namespace Assets.Common.Scripts.Datas.UIData
{
    /// <summary>
    /// 武將兌換碎片UI資料類別
    /// </summary>
    public class HeroExchangeUIData : BaseUIData
    {
        /// <summary>
        /// 可兌換卡牌列表
        /// </summary>
        private Dictionary<ExchangePageType, List<ExChangeStruct>> _cardMap;

        public HeroExchangeUIData()
        {
        }

        /// <summary>
        /// Throws if InitialCardList has not run, because _cardMap is only created there.
        /// </summary>
        public List<ExChangeStruct> CardListByType(ExchangePageType type)
        {
            return _cardMap[type];
        }

        /// <summary>
        /// 過濾器Flag
        /// </summary>
        public SortData FilterData
        {
            get;
            set;
        }

        public Json CollectCardList
        {
            get
            {
                return global::Common.Data.PBDatas.BookData.BookCardList;
            }
        }

        /// <summary>
        /// A card counts as collected once the book data no longer reports it as new.
        /// </summary>
        public bool IsCollect(int CID)
        {
            return !global::Common.Data.PBDatas.BookData.IsNewCard(CID);
        }

        /// <summary>
        /// 設定檔原始資料
        /// </summary>
        public CardTable.Row SettingsData { get; protected set; }

        /// <summary>
        /// Rebuilds every page list from scratch and resets the filter to star order, so repeated
        /// calls do not duplicate cards.
        /// </summary>
        public void InitialCardList()
        {
            FilterData = new SortData(SelectSort.STAR, false);
            _cardMap = new Dictionary<ExchangePageType, List<ExChangeStruct>>();
            _cardMap[ExchangePageType.OTHER] = new List<ExChangeStruct>();
            // Creates the pages with enum values 1, 2 and 3, which are the only hero pages filled
            // below.
            for (int i = 1; i <= 3; i++)
            {
                _cardMap[(ExchangePageType)i] = new List<ExChangeStruct>();
            }
            foreach (string cardKey in global::Common.Settings.PBSettingsV3.Card.CardKyes)
            {
                // Card keys are parsed as Int16, so each must be numeric and fit that range.
                int cid = Convert.ToInt16(cardKey);

                PlayerBase p = new PlayerBase(cid);
                if (!p.Release) continue;
                ExChangeStruct cardItem = new ExChangeStruct(p);
                // Only HERO and the two GODBEAST kinds are listed; a card of any other kind is
                // dropped.
                if (p.Kind == PlayerKind.HERO)
                {
                    // Stars 3, 4 and 5 map to pages 1, 2 and 3 through Star - 2. Heroes with 1 or
                    // 2 stars are left out.
                    if (p.Star > 2)
                    {
                        _cardMap[(ExchangePageType)(p.Star - 2)].Add(cardItem);
                    }
                }
                else if (p.Kind == PlayerKind.GODBEAST || p.Kind == PlayerKind.GODBEAST_NOBREAK)
                {
                    _cardMap[ExchangePageType.OTHER].Add(cardItem);
                }
            }
        }
    }
}
