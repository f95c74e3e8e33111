/*
 * Holds the shop screen's data: full and simplified store item lists built from server JSON,
 * paging state, and the promotion list with a shared countdown. PromotionStruct stores only an id,
 * seconds and limit, and reads its name, price, picture and currency from the promotion settings
 * on each access. When PromoAlive's countdown ends, it dispatches TIMES_UP through the
 * PromotionEvent, which is created on first use.
 */
using System;
using Common.Event;
using Common.Settings.TablesV3;
using System.Collections.Generic;

/// <summary>
/// 商城Template物件用的資訊
/// </summary>
public class PromotionStruct
{
    /// <summary>
    /// limit defaults to 0 when it is not given.
    /// </summary>
    public PromotionStruct(int id, int sec, int limit = 0)
    {
        Id = id;
        Sec = sec;
        Limit = limit;
    }

    /// <summary>
    /// Indexes the promotion row directly. Price and PicPath differ: they fall back to 0 and an
    /// empty string when the row is missing.
    /// </summary>
    public string Description
    {
        get
        {
            return Common.Settings.PBSettingsV3.Store.Promotion[Id].Name;
        }
    }
    public int Id, Limit, Sec;
    public int Price
    {
        get
        {
            return Common.Settings.PBSettingsV3.Store.Promotion.ContainsRow(Id) ? Common.Settings.PBSettingsV3.Store.Promotion[Id].Price : 0;
        }
    }
    public string PicPath
    {
        get
        {
            return Common.Settings.PBSettingsV3.Store.Promotion.ContainsRow(Id) ? Common.Settings.PBSettingsV3.Store.Promotion[Id].PicName : string.Empty;
        }
    }

    public int CurrencyId
    {
        get
        {
            return Common.Settings.PBSettingsV3.Store.Promotion[Id].CurrencyId;
        }
    }
    public int SubCurrency
    {
        get
        {
            return Common.Settings.PBSettingsV3.Store.Promotion[Id].CurrencySub;
        }
    }

    /// <summary>
    /// When CurrencyId equals 47, the version comes from the Token row named by SubCurrency. Any
    /// other currency gives 1.
    /// </summary>
    public int IconVersion
    {
        get
        {
            return CurrencyId == 47 ? Common.Settings.PBSettingsV3.Token[SubCurrency].Ver : 1;
        }
    }
}

public class PromotionEvent : BaseEvent<PromotionEventType>
{
    public PromotionEvent() { }
}

namespace Assets.Common.Scripts.Datas.UIData
{
    /// <summary>
    /// 商城UIData
    /// </summary>
    public class MarketUIData : BaseUIData
    {
        public MarketUIData()
        {
        }

        /// <summary>
        /// 商店分頁的當前頁
        /// </summary>
        public int CurrentPage { get; set; }

        public int TotalPage { get; set; }

        public int LastViewPage = -1;

        public MarketPageType NowMarketPage
        {
            get { return _nowPage; }
            set { _nowPage = value; }
        }

        public bool GeneralUpdateFlag { get; set; }

        private List<StoreItem> _storeItemList = new List<StoreItem>();
        private IList<StoreItem> _storeItemSimpleList;

        public List<StoreItem> StoreItemList { get { return _storeItemList; } }
        public IList<StoreItem> StoreItemSimpleList { get { return _storeItemSimpleList; } }


        /// <summary>
        /// Each key must be a numeric id, or Convert.ToInt32 throws. Exactly one item is added per
        /// key, so temp[i] is always the item just added. The list is replaced rather than merged,
        /// and only after every item is built.
        /// </summary>
        public void SetItemList(Json datas)
        {
            string[] keys = datas.Keys;
            List<StoreItem> temp = new List<StoreItem>();
            for (int i = 0; i < keys.Length; i++)
            {
                int id = Convert.ToInt32(keys[i]);
                temp.Add(new StoreItem(id));
                temp[i].SetData(datas[id]);
            }
            _storeItemList = temp;
        }

        /// <summary>
        /// 簡化版商店資料
        /// </summary>
        /// <param name="datas"></param>
        public void SetSimpleItemList(Json datas)
        {
            string[] keys = datas.Keys;
            List<StoreItem> temp = new List<StoreItem>();
            for (int i = 0; i < keys.Length; i++)
            {
                int id = Convert.ToInt32(keys[i]);
                temp.Add(new StoreItem(id));
                temp[i].SetData(datas[id]);
            }
            _storeItemSimpleList = temp;
        }

        private MarketPageType _nowPage = MarketPageType.Promotion;
        private List<PromotionStruct> _itemList = new List<PromotionStruct>();

        public bool PromotionUpdateFlag { get; set; }

        /// <summary>
        /// Each set starts a countdown that writes the remaining seconds every second. At the end
        /// it zeroes the value, removes all timers of this object, clears PromotionUpdateFlag and
        /// sends TIMES_UP.
        /// </summary>
        public int PromoAlive
        {
            get { return _alive; }
            set
            {
                TimerEx.Countdown(value).On1Second(x =>
                {
                    _alive = (int)x;
                }).OnCompleted(x =>
                    {
                        _alive = 0;
                        TimerEx.RemoveTimer(this);
                        PromotionUpdateFlag = false;
                        Event.DispatchCallback(PromotionEventType.TIMES_UP);
                    }).Start(0f);
            }
        }

        private int _alive;

        private PromotionEvent _event;

        /// <summary>
        /// Created on first access, so the TIMES_UP dispatch always has an event object.
        /// </summary>
        public PromotionEvent Event
        {
            get
            {
                if (_event == null)
                    _event = new PromotionEvent();
                return _event;
            }
        }

        public List<PromotionStruct> ItemList
        {
            get { return _itemList; }
        }

        /// <summary>
        /// Promotion ids in list order, rebuilt on every read.
        /// </summary>
        public int[] Ids
        {
            get
            {
                List<int> rs = new List<int>();

                foreach (PromotionStruct item in _itemList)
                {
                    rs.Add(item.Id);
                }
                return rs.ToArray();
            }
        }

        /// <summary>
        /// Updates or inserts by Id. An existing entry keeps its object and takes the new Limit and
        /// Sec, so references already handed out see the change. Only unknown ids are appended.
        /// </summary>
        public void PromoAdd(PromotionStruct info)
        {
            foreach (PromotionStruct item in _itemList)
            {
                if (item.Id == info.Id)
                {
                    item.Limit = info.Limit;
                    item.Sec = info.Sec;
                    return;
                }
            }
            _itemList.Add(info);
        }

        /// <summary>
        /// Searches the list in order and returns null when no entry has the id.
        /// </summary>
        public PromotionStruct GetStructById(int id)
        {
            foreach (PromotionStruct item in _itemList)
            {
                if (item.Id == id)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Swaps in a new list, so any list obtained earlier from ItemList keeps the old entries.
        /// </summary>
        public void ReSetPromotionList()
        {
            _itemList = new List<PromotionStruct>();
        }
    }
}
