/*
 * Holds one office mall entry. SetItem stores the row key and index and turns each element of a
 * cost Json array into a resource item once, while every other property reads the
 * PBSettingsV3.OfficeMall row keyed by ItemID each time it is read. SetItem must run before
 * CostItems, which otherwise returns null, and before any property that indexes the table. GetItem
 * builds a fresh list of rewards on each read from the row's obtain type, item and quantity.
 */
using Common.Resource;
using Common.Settings;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Common.Scripts.Datas.UIData
{
    public class OfficeMallItamStruct
    {
        public int Index { get; private set; }

        /// <summary>
        /// 道具編號
        /// </summary>
        public int ItemID { get; private set; }

        /// <summary>
        /// 需要花費的項目
        /// </summary>
        private List<IResourceItem> _costItems;

        public OfficeMallItamStruct()
        {
        }

        /// <summary>
        /// 設定 Struct
        /// </summary>
        /// <param name="itemID">uid</param>
        public void SetItem(int itemID, int index, Json costs)
        {
            Index = index;
            ItemID = itemID;
            // A new list replaces any earlier one, so calling SetItem again drops the previous
            // costs instead of appending to them; an empty costs array leaves an empty list.
            _costItems = new List<IResourceItem>();

            for (int i = 0; i < costs.Count; i++)
            {
                var costItem = costs[i];
                // Each element is converted on its own, so the order of the cost list matches the
                // order of the Json array.
                var item = global::Common.Resource.PBResource.GetResoureItemFromServerPackage(costItem);
                _costItems.Add(item);
            }
        }

        /// <summary>
        /// 分頁類型
        /// </summary>
        public int OfficeType { get { return PBSettingsV3.OfficeMall[ItemID].OfficeType; } }

        /// <summary>
        /// 道具名稱ID 目前為 String 的  msg_id 欄位
        /// </summary>
        public int NameID { get { return PBSettingsV3.OfficeMall[ItemID].NameId;  } }

        /// <summary>
        /// 獲取單項道具標題
        /// </summary>
        public string Title { get { return PBSettingsV3.OfficeMall[ItemID].Name; } }

        /// <summary>
        /// 獲取單項道具敘述
        /// </summary>
        public string Describt { 
            get {

                // Both lookups fail soft: a missing string row or item row logs a warning and
                // yields an empty string instead of throwing.
                if (!PBSettingsV3.OfficeMall.String.ContainsRow(NameID))
                {
                    DebugEx.LogWarning("Err ! 查無此官廳商城字串表 :" , NameID);
                    return string.Empty;
                }

                if (!PBSettingsV3.OfficeMall.ContainsRow(ItemID))
                {
                    DebugEx.LogWarning("Err ! 官廳商城表查無此品項:", ItemID);
                    return string.Empty;
                }

                // The description text comes from the string sub-table row keyed by NameID, while
                // Title reads Name from the item row itself.
                var describt = PBSettingsV3.OfficeMall.String[NameID].Msg;
                return describt;

            } 
        }

        /// <summary>
        /// 獲取單項道具類型
        /// </summary>
        public int ProductType { get { return PBSettingsV3.OfficeMall[ItemID].OfficeType; } }

        /// <summary>
        /// 獲取單項道具Lv
        /// </summary>
        public int ItemLV { get { return PBSettingsV3.OfficeMall[ItemID].ItemLv; } }

        /// <summary>
        /// 獲取大道具 URL
        /// </summary>
        public string ImgURL { get
            {
                // The relative path is the fixed "images/Office/" prefix plus the table's ImgUrl,
                // for example ImgUrl "a.png" gives "images/Office/a.png".
                string url = "images/Office/"+ PBSettingsV3.OfficeMall[ItemID].ImgUrl;
                return url;
            } }

        /// <summary>
        /// 獲取花費項目
        /// </summary>
        /// <returns></returns>
        public List<IResourceItem> CostItems()
        {
            // Returns the stored list itself, so a caller that modifies it changes this entry's
            // costs.
            return _costItems;
        }

        /// <summary>
        /// 獲取的項目資料
        /// </summary>
        public List<IResourceItem> GetItem
        {
            get
            {
                int type = PBSettingsV3.OfficeMall[ItemID].ObtainType;

                // 沒有道具
                if ( type == 0 )
                    return new List<IResourceItem>();


                int rewardUid = PBSettingsV3.OfficeMall[ItemID].ObtainItem;
                var items = new List<IResourceItem>();

                // Type 21 treats rewardUid as a package id that expands into several items; any
                // other non-zero type is cast to ResourceItemType and combined with ObtainQuantity
                // and rewardUid into exactly one item.
                switch (type)
                {
                    // 有捆綁包道具
                    case 21:
                        items = global::Common.Resource.PBResource.GetResoureItemsFromPackage(rewardUid).ToList();
                        break;
                    // 單一道具
                    default:
                        var num = PBSettingsV3.OfficeMall[ItemID].ObtainQuantity;
                        var item = global::Common.Resource.PBResource.GetResoureItemFromPackage((ResourceItemType)type, num, rewardUid);
                        items.Add(item);
                        break;
                }

                // The list is rebuilt on every read, so results are not cached between calls.
                return items;
            }
        }
    }
}
