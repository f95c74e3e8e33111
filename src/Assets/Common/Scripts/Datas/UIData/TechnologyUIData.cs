/*
 * Builds and caches the technology lists for the UI and checks whether the player meets a
 * technology condition. TechnologyUIData fills its per-attribute map lazily on the first read of
 * TechnologySort: attributes 1 to 4 each get an empty TechnologySortData, then every id from
 * PBSettingsV3.Technology becomes a TechnologyMainStruct added under its row's Attribute.
 * TechnologyConditionStruct wraps one Condition row and compares its unlock and evolution costs
 * with the counts in UserData.
 */
using UnityEngine;
using System.Collections.Generic;
using static Common.Data.PBDatas;
using Common.Resource;
using Common.Settings;


namespace Assets.Common.Scripts.Datas.UIData
{
    public class TechnologyUIData : BaseUIData
    {
        /// <summary>
        /// Stays empty until TechnologySort is first read; a Count of zero is what triggers the
        /// fill.
        /// </summary>
        private Dictionary<PlayerAttribute, TechnologySortData> _technologySort = new Dictionary<PlayerAttribute, TechnologySortData>();

        public TechnologyUIData()
        {
            NowTab = PlayerAttribute.Blue;
        }
        public int CurrentPage { get; set; }

        public int TotalPage { get; set; }

        public PlayerAttribute        NowTab       { get; set; }

        /// <summary>
        /// 科技院專用的物件，嚴禁在裡面放userdata，必須可以初始化.
        /// </summary>
        public Dictionary<PlayerAttribute, TechnologySortData> TechnologySort 
        {
            get
            {
                // The map is filled once and then reused. Because the fill adds four keys, the map
                // is never empty again afterwards, even when the table has no ids.
                if (_technologySort.Count == 0)
                {
                    InitialSortTec();    
                }
                return _technologySort;
            }
        }
        
        private void InitialSortTec()
        {
            List<int> allIDs = PBSettingsV3.Technology.GetAllIDs();
            
            //require sort initial
            for (int i = 1; i <= 4; i++)
            {
                // Keys 1 through 4 are created up front, so any technology whose attribute falls
                // in that range finds a bucket; any other attribute value makes the dictionary
                // indexer below throw KeyNotFoundException.
                _technologySort[(PlayerAttribute)i] = new TechnologySortData((PlayerAttribute)i);
            }
            for (int i = 0 ; i < allIDs .Count; i++)
            {
                int TecID = allIDs[i];
                TechnologyMainStruct _struct = new TechnologyMainStruct(TecID);

                _technologySort[_struct.SettingsData.Attribute].AddStruct(_struct);
            }
        }

        public bool DoesLock(int TecID) 
        {
            // Only the presence of the key is checked; the stored value is not read.
            return PlayerData.TechnologyStepData.ContainsKey(TecID);
        }

    }

    public class TechnologyConditionStruct
    {
        public TechnologyConditionStruct(int id)
        {
            CID = id;
            // The Condition row is looked up once here, and every method below reads this stored
            // row.
            SettingsData = PBSettingsV3.Technology.Condition[id];
        }

        public int CID 
        {
            get;
            private set;
        }

        public global::Common.Settings.TablesV3.TechnologyTable.ConditionTable.Row SettingsData
        {
            get;
            protected set;
        }

        public IResourceItem GetUnLockResource()
        {
            // Converts the row's unlock type, quantity and item into one resource item; this does
            // not check whether the player owns it.
            IResourceItem itemUnlock = PBResource.GetResoureItemFromPackage((ResourceItemType)SettingsData.UnlockType, SettingsData.UnlockQuantity, SettingsData.UnlockItem);
            return itemUnlock;
        }

        public bool ReachUnlockYet()
        {
            // Only ARMY_CHIP unlock costs can ever be met; any other type logs a warning and
            // reports the cost as not reached.
            if ((ResourceItemType)SettingsData.UnlockType == ResourceItemType.ARMY_CHIP)
            {
                int id = SettingsData.UnlockItem;
                int quantity = SettingsData.UnlockQuantity;

                int userItemQuantity = UserData.GetArmyChipItemNum(id);
                // The cost is met once the owned count reaches the required quantity, for example
                // 5 owned against 5 required passes.
                return userItemQuantity >= quantity;
            }
            else
            {
                DebugEx.LogWarning("error 科技院解鎖判斷出現未知物品 ResourceItemType:", SettingsData.UnlockType);
                return false;
            }
        }

        public List<IResourceItem> GetEvolutionResource() 
        {
            List<IResourceItem> items = new List<IResourceItem>();
            // Evolution sets are numbered 1 and 2, and each is read as type, item id and quantity.
            // A type of zero or less marks an empty slot, which is skipped.
            for (int i = 1; i <= 2; i+=1)
            {
                List<int> EvolutionSet = SettingsData.GetEvolutionSet(i);
                if (EvolutionSet[0] <= 0)
                    continue;

                ResourceItemType type = (ResourceItemType)EvolutionSet[0];
                int ID            = EvolutionSet[1];
                int Quantity      = EvolutionSet[2];

                // The quantity argument comes before the id here, the reverse of the order in the
                // set.
                IResourceItem item = PBResource.GetResoureItemFromPackage(type, Quantity, ID);
                items.Add(item);
            }
            return items;
        }

        public bool ReachEvolutionYet() 
        {
            // Every non-empty set must be covered, and the first shortfall returns false. If both
            // slots are empty, the loop skips them and the result is true.
            for (int i = 1; i <= 2 ; i += 1 )
            {

                List<int> EvolutionSet = SettingsData.GetEvolutionSet(i);
                if (EvolutionSet[0] <= 0)
                    continue;

                ResourceItemType type = (ResourceItemType)EvolutionSet[0];
                int ID            = EvolutionSet[1];
                int Quantity      = EvolutionSet[2];

                // ARMY_CHIP, BOOK and SOUL each compare against a different UserData count; for
                // example, needing 3 books while owning 2 fails.
                if (type == ResourceItemType.ARMY_CHIP)
                {
                    if (Quantity > UserData.GetArmyChipItemNum(ID))
                        return false;
                }
                else if (type == ResourceItemType.BOOK)
                {
                    if (Quantity > UserData.GetBookItemNum(ID))
                        return false;
                }
                else if (type == ResourceItemType.SOUL)
                {
                    if (Quantity > UserData.GetSoulItemNum(ID))
                        return false;
                }
                else
                {
                    // An unsupported type in a non-empty set makes the whole check fail.
                    DebugEx.LogWarning("error 科技院轉生判斷出現未知物品 ResourceItemType:", SettingsData.UnlockType);
                    return false;
                }
            }

            return true;
        }
    }
}
