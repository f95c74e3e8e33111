/*
 * Defines the store's settings table, with its promotion and store-string subtables, as rows
 * mapped from JSON by column index. The StoreTable lists which store rows the current player may
 * see: it walks a cached array of row ids and keeps those whose required Level does not exceed
 * PBDatas.UserData.Level, optionally filtering by currency or store type. Row names and
 * descriptions are resolved through the StringStore subtable of PBSettingsV3.Store. Rows also work
 * out a per-quantity price, and promotion rows expose up to eight numbered reward slots that are
 * read by building a column name from a slot index.
 */
using Common.Data;
using Common.Players;
using Engine.TableV3;
using Newtonsoft.Json;
using UniLinq;
using System.Collections.Generic;

namespace Common.Settings.TablesV3
{
    public class StoreTable : TableBase<StoreTable.Row>
    {
        /// <summary>
        /// Lazily fetched from TableManager and kept once found; if the lookup returns null, the
        /// next access tries again.
        /// </summary>
        private PromotionTable _promotion;
        public PromotionTable Promotion
        { get { return _promotion = (_promotion ?? (PromotionTable)TableManager.GetTable("#store#promotion")); } }

        private StringStoreTable _stringStore;
        public StringStoreTable StringStore
        { get { return _stringStore = (_stringStore ?? (StringStoreTable)TableManager.GetTable("#store#string_store")); } }


        /// <summary>
        /// Ids of every row in PBSettingsV3.Store, stored as strings. The array is built on first
        /// use and never rebuilt, so rows added to that table later are not listed.
        /// </summary>
        private string[] _keys = null;
        public string[] StoreKyes
        {
            get { return _keys ?? (_keys = PBSettingsV3.Store.Select(row => row.Id.ToString()).ToArray()); }
        }

        /// <summary>
        /// Returns every store id whose row Level is at or below the player's level, in key order.
        /// Each string key is converted back to an int to index the table.
        /// </summary>
        public IList<int> GetAllIDs()
        {
            IList<int> ids = new List<int>();
            for (int i = 0; i < StoreKyes.Length; i++)
            {
                int intID = System.Convert.ToInt32(StoreKyes[i]);
                if (PBDatas.UserData.Level >= this[intID].Level)
                    ids.Add(intID);
            }
            return ids;
        }

        /// <summary>
        /// Same level filter as GetAllIDs, and the row's Currency must also equal the given type.
        /// </summary>
        public IList<int> GetAllIDsByCurrency(ResourceItemType type)
        {
            IList<int> ids = new List<int>();
            for (int i = 0; i < StoreKyes.Length; i++)
            {
                int intID = System.Convert.ToInt32(StoreKyes[i]);
                if (this[intID].Currency == type && PBDatas.UserData.Level >= this[intID].Level)
                    ids.Add(intID);

            }
            return ids;
        }

        /// <summary>
        /// Keeps rows of the given store type that the player's level allows. For BUY_RESOURCE
        /// rows, sourceType also has to match the resource number in the row's Value; for other
        /// types, sourceType is ignored.
        /// </summary>
        public IList<int> GetIDsByType(StoreType type, ResourceItemType sourceType)
        {
            IList<int> ids = new List<int>();
            for (int i = 0; i < StoreKyes.Length; i++)
            {
                int intID = System.Convert.ToInt32(StoreKyes[i]);
                if (PBDatas.UserData.Level >= this[intID].Level && this[intID].Type == type)
                {
                    // Example: with sourceType MONEY, a BUY_RESOURCE row is kept when Value[0]
                    // equals (int)ResourceItemType.MONEY.
                    if (type == StoreType.BUY_RESOURCE)
                    {
                        //抓商品資料表-3資源類型=使用者選取的資源類型, 才顯示該商品
                        switch (sourceType)
                        {
                            case ResourceItemType.MONEY:
                            case ResourceItemType.CARD_SLOT:
                            case ResourceItemType.FRIEND_SLOT:
                                if (this[intID].Value[0].IntValue == (int)sourceType)
                                {
                                    ids.Add(intID);
                                }
                                break;
                            // Any other resource type logs an error and adds nothing, so the list
                            // can come back empty.
                            default:
                                DebugEx.LogError("小市集取得資源, 未設定資源類型!");
                                break;
                        }
                    }
                    else
                    {
                        ids.Add(intID);
                    }
                }
            }
            return ids;
        }


        /// <summary>
        /// One store entry; JsonName gives the column index each property is read from.
        /// </summary>
        public class Row : TableRowBase
        {
            [JsonName(0)]
            public override int Id { get; set; }
            [JsonName(1)]
            public int NameId { get; set; }
            [JsonIgnore]
            public string Name
            {
                get
                {
                    // NameId refers to a StringStore row; the name is null when that lookup yields
                    // no row.
                    var row = PBSettingsV3.Store.StringStore[NameId];
                    return row != null ? row.Msg : null;
                }
            }
            [JsonName(2)]
            public int Level { get; set; }
            [JsonName(3)]
            public int TypeId { get; set; }
            /// <summary>
            /// TypeId and CurrencyId are cast straight to their enums with no range check.
            /// </summary>
            public StoreType Type
            { get { return (StoreType)TypeId; } }
            [JsonName(4)]
            public Json Value { get; set; }
            [JsonName(5)]
            public int DescriptionId { get; set; }
            [JsonIgnore]
            public string Description
            {
                get
                {
                    var row = PBSettingsV3.Store.StringStore[DescriptionId];
                    return row != null ? row.Msg : null;
                }
            }
            [JsonName(6)]
            public string Icon { get; set; }
            [JsonName(7)]
            public int Count { get; set; }
            [JsonName(8)]
            public int CurrencyId { get; set; }
            public ResourceItemType Currency
            { get { return (ResourceItemType)CurrencyId; } }
            [JsonName(9)]
            public int CurrencySub { get; set; }
            [JsonName(10)]
            public Json PriceContent { get; set; }
            [JsonName(11)]
            public int Limit { get; set; }

            /// <summary>
            /// Price for buying the buyNum-th item, counted from 1. PriceContent holds one price
            /// per purchase; past its end, the last price applies to every further purchase.
            /// </summary>
            public int Price(int buyNum)
            {
                // With no prices filled in, logs the Id and returns the fixed value 999999 instead
                // of a price.
                if (PriceContent.Count <= 0)
                {
                    //未填寫價格, 提示
                    DebugEx.LogError("Error!! 商城道具價格未填寫! StoreID:", Id);
                    return 999999;
                }
                //價格為Json -> 價格陣列
                PriceContent.IsArray = true;
                //購買數量小於等於Json Array數量 -> 回傳Json Array對應索引之價格
                if (buyNum <= PriceContent.Count)
                {
                    // Example: prices [100, 120, 150]; buyNum 2 returns 120 and buyNum 5 returns
                    // 150.
                    return PriceContent[buyNum - 1].IntValue;
                }
                //購買數量大於Json Array數量 -> 回傳Json Array最後一筆值
                return PriceContent[PriceContent.Count - 1].IntValue;
            }
        }


        /// <summary>
        /// Promotion rows; each row carries eight numbered reward slots made of Type, Items,
        /// Quantity and Limit.
        /// </summary>
        public class PromotionTable : TableBase<PromotionTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public int NameId { get; set; }
                [JsonIgnore]
                public string Name
                {
                    get
                    {
                        var row = PBSettingsV3.Store.StringStore[NameId];
                        return row != null ? row.Msg : null;
                    }
                }
                [JsonName(2)]
                public int CurrencyId { get; set; }
                [JsonName(3)]
                public int CurrencySub { get; set; }
                [JsonName(4)]
                public int Price { get; set; }
                [JsonName(5)]
                public string UpTime { get; set; }
                [JsonName(6)]
                public string DownTime { get; set; }
                [JsonName(7)]
                public string PicName { get; set; }
                [JsonName(8)]
                public int Type1 { get; set; }
                [JsonName(9)]
                public int Items1 { get; set; }
                [JsonName(10)]
                public int Quantity1 { get; set; }
                [JsonName(11)]
                public int Limit1 { get; set; }
                [JsonName(12)]
                public int Type2 { get; set; }
                [JsonName(13)]
                public int Items2 { get; set; }
                [JsonName(14)]
                public int Quantity2 { get; set; }
                [JsonName(15)]
                public int Limit2 { get; set; }
                [JsonName(16)]
                public int Type3 { get; set; }
                [JsonName(17)]
                public int Items3 { get; set; }
                [JsonName(18)]
                public int Quantity3 { get; set; }
                [JsonName(19)]
                public int Limit3 { get; set; }
                [JsonName(20)]
                public int Type4 { get; set; }
                [JsonName(21)]
                public int Items4 { get; set; }
                [JsonName(22)]
                public int Quantity4 { get; set; }
                [JsonName(23)]
                public int Limit4 { get; set; }
                [JsonName(24)]
                public int Type5 { get; set; }
                [JsonName(25)]
                public int Items5 { get; set; }
                [JsonName(26)]
                public int Quantity5 { get; set; }
                [JsonName(27)]
                public int Limit5 { get; set; }
                [JsonName(28)]
                public int Type6 { get; set; }
                [JsonName(29)]
                public int Items6 { get; set; }
                [JsonName(30)]
                public int Quantity6 { get; set; }
                [JsonName(31)]
                public int Limit6 { get; set; }
                [JsonName(32)]
                public int Type7 { get; set; }
                [JsonName(33)]
                public int Items7 { get; set; }
                [JsonName(34)]
                public int Quantity7 { get; set; }
                [JsonName(35)]
                public int Limit7 { get; set; }
                [JsonName(36)]
                public int Type8 { get; set; }
                [JsonName(37)]
                public int Items8 { get; set; }
                [JsonName(38)]
                public int Quantity8 { get; set; }
                [JsonName(39)]
                public int Limit8 { get; set; }

                /// <summary>
                /// Reads slot index (for example 3 reads "Type3", "Quantity3" and "Items3") and
                /// builds a resource item from it. Returns null when the Type lookup yields
                /// nothing.
                /// </summary>
                public IResourceItem Item(int index)
                {
                    object value = this["Type" + index];
                    if (value == null)
                        return null;

                    return Common.Resource.PBResource.GetResoureItemFromPackage((ResourceItemType)(int)(this["Type" + index]), (int)this["Quantity" + index], (int)this["Items" + index]);
                }
                /// <summary>
                /// The slot's type number selects the result: type 37 returns the StringStore
                /// message whose id is that type number itself, and every other type returns an
                /// empty string.
                /// </summary>
                public string ItemName(int code)
                {
                    int type = GetType(code);
                    switch (type)
                    {
                        case 37:
                            {
                                return PBSettingsV3.Store.StringStore[type].Msg;
                            }
                        default:
                            {
                                return string.Empty;
                            }
                    }
                }
                /// <summary>
                /// Slot type by index; 0 when the lookup yields nothing. ItemQuantity and Limit
                /// below follow the same pattern with their own columns.
                /// </summary>
                private int GetType(int index)
                {
                    object value = this["Type" + index];
                    if (value == null)
                        return 0;

                    return (int)value;
                }
                public int ItemQuantity(int index)
                {
                    object value = this["Quantity" + index];
                    if (value == null)
                        return 0;

                    return (int)value;
                }
                public int Limit(int index)
                {
                    object value = this["Limit" + index];
                    if (value == null)
                        return 0;

                    return (int)value;
                }
            }

        }

        /// <summary>
        /// Id-to-message rows that the store and promotion rows use for their Name and Description
        /// text.
        /// </summary>
        public class StringStoreTable : TableBase<StringStoreTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public string Msg { get; set; }
            }
        }
    }
}
