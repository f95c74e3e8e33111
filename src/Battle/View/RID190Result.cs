/*
 * Receives a battle's end result from JSON and applies it to the player's data while it is read.
 * Each JsonName-tagged property has only a setter. The setter turns its JSON value into resource
 * items through ResourceManager.AddResourceItemsFromServer, or updates UserData directly, and
 * keeps what the result screen needs in plain fields. OldExp and OldLevel are first captured when
 * the object is built. They are captured again in their setters just before new values are
 * applied.
 */
using System.Collections.Generic;
using static Common.Data.PBDatas;
using Engine.Resource;

namespace Battle.View
{
    public class RID190Result
    {
        /// <summary>戰鬥結束種類</summary>
        public BattleResultType Type { get; private set; }

        /// <summary>戰鬥結束種類</summary>
        [JsonName("type")]
        public Json TypeResult
        {
            set
            {
                // The JSON value is cast to int first and then to the enum.
                Type = (BattleResultType) (int) value;
            }
        }

        /// <summary>獲得生鮮</summary>
        public int Money;

        /// <summary>獲得生鮮</summary>
        [JsonName("m")]
        public Json MoneyResult
        {
            set
            {
                var items = ResourceManager.AddResourceItemsFromServer(value);
                // Only the first item's count is kept. If the list is empty, Money stays 0.
                if (items.Length > 0)
                {
                    Money = items[0].Count;
                }
            }
        }

        /// <summary>經驗 by frame</summary>
        public int OldExp = UserData.Frame;

        /// <summary>獲得經驗</summary>
        [JsonName("e")]
        public Json ExpResult
        {
            set
            {
                // UserData.Frame is read again just before the server items are added, so OldExp
                // holds the value from before this result's items.
                OldExp = UserData.Frame;
                ResourceManager.AddResourceItemsFromServer(value);
            }
        }

        /// <summary>玩家原本等級</summary>
        public int OldLevel = UserData.Level;

        /// <summary>升級</summary>
        [JsonName("lv")]
        public Json LevelUpResult
        {
            set
            {
                OldLevel = UserData.Level;
                // The old level is saved before UserData.Level is overwritten with the level sent
                // in the result.
                UserData.Level = (int) value;
            }
        }

        /// <summary>獲得總獎勵 (對應2.0)</summary>
        public List<BVAwardItem> AwardItemsV2 = new List<BVAwardItem>();

        /// <summary>獲得總獎勵</summary>
        [JsonName("t")]
        public Json AwardResult
        {
            set
            {
                // Each entry is a pair: a TreasureType number followed by its item list. Every
                // item in the list is tagged with that type. Assigning this property again appends
                // to AwardItemsV2 rather than replacing it.
                for (int i = 0; i < value.Count; i++)
                {
                    var type = (TreasureType) value[i][0].IntValue;
                    var items = ResourceManager.AddResourceItemsFromServer(value[i][1]);
                    for (var j = 0; j < items.Length; j++)
                    {
                        AwardItemsV2.Add(new BVAwardItem(type, items[j]));
                    }
                }
            }
        }

        /// <summary>獲得星星</summary>
        public List<BVStarItem> StarItemsV2;

        /// <summary>獲得星星</summary>
        [JsonName("s")]
        public Json StarResult
        {
            set
            {
                StarItemsV2 = new List<BVStarItem>();
                int count = 0;
                for (int i = 0; i < value.Count; i++)
                {
                    // An entry equal to "0" gets a null slot, so the list's positions line up with
                    // the JSON entries. Other entries are read as [bool, items]. For example,
                    // ["0", [true, items]] yields [null, star(true, first item)].
                    if (!value[i].StringValue.Equals("0"))
                    {
                        var items = ResourceManager.AddResourceItemsFromServer(value[i][1]);
                        if (items.Length > 0)
                        {
                            // Only the first item of an entry becomes a star. Any extra items are
                            // only logged. An entry with no items adds no slot at all.
                            if (items.Length > 1)
                            {
                                DebugEx.LogWarning("一個成就裡面有複數獎勵");
                            }

                            StarItemsV2.Add(new BVStarItem(value[i][0].BoolValue, items[0]));
                            count++;
                        }
                    }
                    else
                    {
                        StarItemsV2.Add(null);
                    }
                }


                // When no entry produced a star, StarItemsV2 ends up null rather than an empty
                // list or a list of nulls.
                if (count == 0)
                {
                    StarItemsV2.Clear();
                    StarItemsV2 = null;
                }
            }
        }

        /// <summary>獲得額外獎勵</summary>
        public IResourceItem[] BonusItems;

        /// <summary>獲得額外獎勵 [[id, count], [id, count]]</summary>
        [JsonName("b")]
        public Json BonusResult
        {
            set
            {
                BonusItems = ResourceManager.AddResourceItemsFromServer(value);
            }
        }

        /// <summary>最新朋友資料</summary>
        public FriendData FriendData;
        
        /// <summary>獲得友情幣</summary>
        public int FriendToken;

        /// <summary>友情幣</summary>
        [JsonName("f")]
        public Json FriendTokenResult
        {
            set
            {
                // Index 0 holds the updated friend data and index 1 holds the token items. Only
                // the first token item's count is kept.
                FriendData = new FriendData(value[0]);
                var items = ResourceManager.AddResourceItemsFromServer(value[1]);
                if (items.Length > 0)
                {
                    FriendToken = items[0].Count;
                }
            }
        }
    }
}
