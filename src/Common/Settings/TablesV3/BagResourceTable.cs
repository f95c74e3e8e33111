/*
 * Describes bag entries, each with a category number Seq, a NameId and up to five (TypeN, ItemsN)
 * resource pairs, and builds per-user item lists from them. GetBagTypeList gathers the distinct
 * categories. For one category, GetBagItemBySeq and GetTitleName then give matching lists of item
 * groups and row names. GetBagItemData turns one row's pairs into resource items whose counts are
 * the user's current holdings, read from PBDatas.UserData. The category helpers address rows by id
 * from 1 to Rows.Count, so they see every row only when the ids form exactly that sequence.
 */
using System;
using System.Collections.Generic;
using Engine.TableV3;
using Common.Data;
using Common.Resource;
using UnityEngine;


namespace Common.Settings.TablesV3
{
    public class BagResourceTable : TableBase<BagResourceTable.Row>

    {
        public class Row : TableRowBase
        {
            [JsonName(0)]
            public override int Id
            {
                get;
                set;
            }

            [JsonName(1)]
            public int Seq
            {
                get;
                set;
            }

            [JsonName(2)]
            public int NameId
            {
                get;
                set;
            }

            [JsonIgnore]
            public string Name
            {
                get { return PBSettingsV3.BagResource.StringBagResource[NameId] == null ? null : PBSettingsV3.BagResource.StringBagResource[NameId].Msg; }
            }

            [JsonName(3)]
            public int Type1
            {
                get;
                set;
            }

            [JsonName(4)]
            public int Items1
            {
                get;
                set;
            }

            [JsonName(5)]
            public int Type2
            {
                get;
                set;
            }

            [JsonName(6)]
            public int Items2
            {
                get;
                set;
            }

            [JsonName(7)]
            public int Type3
            {
                get;
                set;
            }

            [JsonName(8)]
            public int Items3
            {
                get;
                set;
            }

            [JsonName(9)]
            public int Type4
            {
                get;
                set;
            }

            [JsonName(10)]
            public int Items4
            {
                get;
                set;
            }

            [JsonName(11)]
            public int Type5
            {
                get;
                set;
            }

            [JsonName(12)]
            public int Items5
            {
                get;
                set;
            }
            /// <summary>
            /// Reads the property whose name is "Type" plus index through the row's string indexer,
            /// so index 3 reads Type3. Gives 0 when the indexer returns null; otherwise the value
            /// is unboxed as int.
            /// </summary>
            public int GetType(int index)
            {
                object val = this["Type" + index];
                if (val == null)
                    return 0;
                return (int)val;
            }

            /// <summary>
            /// Same as GetType but for "Items" plus index, so index 2 reads Items2. A null lookup
            /// gives 0.
            /// </summary>
            public int GetItem(int index)
            {
                object val = this["Items" + index];
                if (val == null)
                    return 0;
                return (int)val;
            }

            /// <summary>
            /// Counts pairs from 1 upward and stops at the first Type that is 0 or negative. For
            /// example, Type1=4, Type2=2, Type3=0, Type4=7 gives 2, and pair 4 is ignored. When all
            /// five types are positive it goes on to ask for Type6, so the result then depends on
            /// what the row indexer returns for that name.
            /// </summary>
            public int ItemsNum
            {
                get
                {
                    int index = 0;
                    while (GetType(index + 1) > 0)
                        index++;
                    return index;
                }
            }
        }

        public class StringBagResourceTable : TableBase<StringBagResourceTable.Row>

        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id
                {
                    get;
                    set;
                }

                [JsonName(1)]
                public string Msg
                {
                    get;
                    set;
                }
            }
        }

        StringBagResourceTable _stringBagResource = null;
        public StringBagResourceTable StringBagResource
        {
            get
            {
                return _stringBagResource == null ? _stringBagResource = (StringBagResourceTable)TableManager.GetTable("#bag_resource#string_bag_resource") : _stringBagResource;
            }
        }
        /// <summary>
        /// This is the number of loaded rows. The category helpers below use it as the highest row
        /// id.
        /// </summary>
        public int GetItemNums
        {
            get { return Rows.Count; }
        }
        /// <summary>
        /// For each of the row's ItemsNum pairs, builds one resource item of that type and item id.
        /// The item's amount is the user's current holding, not a number from the table. The
        /// returned list follows pair order 1, 2, and so on.
        /// </summary>
        public List<IResourceItem> GetBagItemData (int id)
        {
            var itemsNum = this[id].ItemsNum;
            var resourceItemList = new List<IResourceItem>();

            for (int i = 0; i < itemsNum; i++)
            {
                var index = i + 1;
                var result = new Json();
                result.IsArray = true;
                var typeInt = this[id].GetType(index);
                var itemInt = this[id].GetItem(index);
                // This count-1 item serves only as the key for asking how many of the item the
                // user holds. The second call builds the returned item with that held amount.
                var newResourceItem = PBResource.GetResoureItemFromPackage((ResourceItemType)typeInt, 1, itemInt);
                var itemsInPack = PBDatas.UserData.GetUserResourceNum(newResourceItem); 
                var newItemNumber = PBResource.GetResoureItemFromPackage((ResourceItemType)typeInt, itemsInPack, itemInt);
                resourceItemList.Add(newItemNumber);
            }
            return resourceItemList;
        }

        /// <summary>
        /// Returns distinct Seq values in order of first appearance across ids 1 to Rows.Count. For
        /// example, Seqs 2, 1, 2, 3 give [2, 1, 3]. Each check uses a linear IndexOf, and each new
        /// value is logged.
        /// </summary>
        public List<int> GetBagTypeList()
        {
            var totalBagMember = GetItemNums;
            List<int> idList = new List<int>();

            for (int i = 0; i < totalBagMember; i++)
            {
                var index     = i + 1;
                var addResult = idList.IndexOf(this[index].Seq);
                
                if (addResult == -1)
                {
                    idList.Add(this[index].Seq);
                    DebugEx.Log(new object[] { "取得擁有的所有分類:", this[index].Seq });
                }
                
            }
            return idList;
        }

        /// <summary>
        /// First collects, in id order, the ids whose Seq equals the argument, then builds one item
        /// list per id with GetBagItemData. An unmatched Seq gives an empty outer list.
        /// </summary>
        public List<List<IResourceItem>> GetBagItemBySeq(int id)
        {
            int index;
            List<int> seqList = new List<int>();
            for (int i = 0; i < GetItemNums; i++)
            {
                index = i + 1;
                if (this[index].Seq == id)
                {
                    seqList.Add(index);
                }
            }

            List<List<IResourceItem>> seqItemList = new List<List<IResourceItem>>();

            for (int i = 0; i < seqList.Count; i++)
            {
                seqItemList.Add(GetBagItemData(seqList[i]));
            }
            
            return seqItemList;
        }

        /// <summary>
        /// Collects row names for the given Seq in the same id order as GetBagItemBySeq, so the two
        /// results line up index by index. Null names are added as they are.
        /// </summary>
        public List<string> GetTitleName(int id)
        {
            var totalBagMember = GetItemNums;
            List<string> titleList = new List<string>();

            for (int i = 0; i < totalBagMember; i++)
            {
                var index = i + 1;
                if (this[index].Seq == id)
                    titleList.Add(this[index].Name);
            }
            return titleList;
        }
    }

}
