/*
 * Groups the technology institute's army entries by PlayerSep1 category and works out each entry's
 * status and enhance cost. TechnologySortData keeps one list for each category key 1 to 5, which
 * the constructor creates, and offers totals and an add that skips duplicates.
 * TechnologyMainStruct reads level and step from PlayerData, its row from PBSettingsV3.Technology
 * and its unlock flag from the technology UI data. TecStatus and the cost properties call
 * CurrentArmyByStep again on every read, so each read reflects the player's data at that moment.
 */
using static Common.Data.PBDatas;
using Common.Players;
using Common.Settings;
using Common.Settings.TablesV3;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Common.Scripts.Datas.UIData
{
    /// <summary>
    /// 負責科技院中 排序部隊的排序方式
    /// </summary>
    public class TechnologySortData
    {
        /// <summary>
        /// 用於顯示部隊資訊的  頁籤狀態  
        /// </summary>
        private Dictionary<PlayerSep1, List<TechnologyMainStruct>> _sortListBySep;


        public TechnologySortData(PlayerAttribute attribute)
        {
            Attribute = attribute;

            // Initial has to run here, before any GetSortBySep or AddStruct, because the
            // dictionary has no keys until it does.
            Initial();
        }


        /// <summary>
        /// 陣營
        /// </summary>
        public PlayerAttribute Attribute { get; private set; }

        /// <summary>
        /// 用於顯示部隊資訊的  頁籤狀態  
        /// </summary>
        public Dictionary<PlayerSep1, List<TechnologyMainStruct>> SortListBySep { get { return _sortListBySep; } }


        /// <summary>
        /// 獲取所有部隊數量
        /// </summary>
        public int TotalArmy
        {
            get
            {
                int total = 0;
                // 為了迴避 0 被遊戲占用
                for (int i = 1; i <= 5; ++i)
                {
                    var sortBySep = GetSortBySep((PlayerSep1)i);
                    // Sums list lengths over keys 1 to 5; for example, lists of 3, 0, 2, 4 and 1
                    // entries give 10.
                    total += sortBySep.Count;
                }
                return total;
            }
        }


        /// <summary>
        /// 獲取所有可解鎖的部隊數量
        /// </summary>
        public int UnluckArmy
        {
            get
            {
                int unluck = 0;
                for (int i = 1; i <= 5; ++i)
                {
                    // The filter below reads TecStatus for every entry, which rebuilds the current
                    // army and its condition each time.
                    var sortBySep = GetSortBySep((PlayerSep1)i);

                    // 取得可解鎖
                    var unluckSortList =
                        sortBySep.Where(c =>
                            c.TecStatus != TechnologyStatus.LOCK &&
                            c.TecStatus != TechnologyStatus.CAN_UNLOCK)
                            .ToList();

                    // Counts every entry whose status is neither LOCK nor CAN_UNLOCK, so it covers
                    // NORMAL through MAX.
                    unluck += unluckSortList.Count;
                }

                return unluck;
            }
        }

        /// <summary>
        /// 由特定類別抓取科技院[部隊]列表
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public List<TechnologyMainStruct> GetSortBySep(PlayerSep1 type)
        {
            // Uses the dictionary indexer, so a category outside keys 1 to 5 throws
            // KeyNotFoundException instead of returning an empty list.
            return _sortListBySep[type];
        }

        /// <summary>
        /// 科技院[部隊]最大數量的部隊數量 (偵察用)
        /// </summary>
        public int AmyMaxAmountFromAll
        {
            get
            {
                int[] amyAmount = new int[4];
                for (int i = 0; i < 4; i++)
                {
                    // Only categories 1 to 4 are compared; category 5 is not part of this maximum.
                    int amount = GetSortBySep((PlayerSep1)(i + 1)).Count;
                    amyAmount[i] = amount;
                }

                amyAmount = amyAmount.OrderByDescending(c => c).ToArray();

                // After the descending sort the first element is the largest; counts 2, 7, 0 and 5
                // give 7, and four empty lists give 0.
                var max = amyAmount[0];


                return max;
            }
        }


        /// <summary>
        /// 添加部隊結構 在排序列表 (偵察用)
        /// </summary>
        public void AddStruct(TechnologyMainStruct tecStruct)
        {
            // The category comes from the settings row, so SettingsData must be set and its Type
            // must be one of keys 1 to 5.
            var sortList = SortListBySep[tecStruct.SettingsData.Type];

            // 只添加非既有的
            var result = sortList.Where(c => c.TecID == tecStruct.TecID).ToList();
            var nCheck = result.Count;

            // Entries are matched by TecID, so a second struct with the same id is dropped and the
            // first one stays.
            if (nCheck == 0)
                SortListBySep[tecStruct.SettingsData.Type].Add(tecStruct);
        }


        /// <summary>
        /// 初始化Dictionary與 陣營的List
        /// </summary>
        private void Initial()
        {
            _sortListBySep = new Dictionary<PlayerSep1, List<TechnologyMainStruct>>();
            // 為了迴避 0 被遊戲占用
            for (int i = 1; i <= 5; ++i)
            {
                // Each category starts with an empty list, so the counts above read 0 rather than
                // failing.
                SortListBySep[(PlayerSep1)i] = new List<TechnologyMainStruct>();
            }
        }
    }

    /// <summary>
    /// 總體的部隊科技結構
    /// [armyData , levelData , starData].
    /// 會監聽Event 做統一的資料更新
    /// </summary>
    public class TechnologyMainStruct
    {
        public TechnologyMainStruct(int id)
        {
            TecID = id;
            SettingsData = PBSettingsV3.Technology[id];

            // An unknown id only logs an error, and the object is still built; any later member
            // that reads SettingsData would then fail.
            if (SettingsData == null)
            {
                DebugEx.LogError("Store Error : 出現未知的科技院編號 <" + id + ">");
            }
        }

        /// <summary>
        /// TechnologyStatus的編號
        /// </summary>
        public int TecID { get; private set; }

        /// <summary>
        /// 技術院部隊的設定檔
        /// </summary>
        public TechnologyTable.Row SettingsData { get; protected set; }

        /// <summary>
        /// 目前部隊等級 未登入為0
        /// </summary>
        public int TecLV { get { return PlayerData.GetLvByTecID(TecID); } }

        /// <summary>
        /// 目前部隊階段 測試為第幾次進化    未解鎖為0
        /// </summary>
        public int TecStep { get { return PlayerData.GetStepByTecID(TecID); } }

        /// <summary>
        /// 抓取UI資料
        /// </summary>
        public TechnologyUIData TechnologyData { get { return (TechnologyUIData)global::Common.Data.PBDatas.UIDatas.UI(SID.TechnologyController); } }

        /// <summary>
        /// 獲取目前部隊資訊
        /// </summary>
        public PlayerNewArmy CurrentArmyByStep()
        {
            // When DoesLock(TecID) is true, the army at the player's step and level is returned;
            // otherwise step 1 at level 1 is shown as the default.
            if (TechnologyData.DoesLock(TecID))
            {
                var armyStruct = GetArmyByStep(TecStep);
                armyStruct.SetLevel(TecLV);
                return armyStruct;
            }

            // 還未解鎖 回傳預設部隊
            var unLockStruct = GetArmyByStep(1);
            unLockStruct.SetLevel(1);
            return unLockStruct;

        }

        /// <summary>
        /// 獲取下一個階段的部隊資訊
        /// </summary>
        public PlayerNewArmy NextArmyByStep
        {
            get
            {
                switch (TecStatus)
                {
                    case TechnologyStatus.LOCK:
                    case TechnologyStatus.CAN_UNLOCK:
                        // 取得第一階的部隊訊息
                        var nextArmy = GetArmyByStep(1);
                        // A locked entry's next army is step 1 at level 0.
                        nextArmy.SetLevel(0);
                        return nextArmy;

                    case TechnologyStatus.NORMAL:
                    case TechnologyStatus.EHANCE:
                    case TechnologyStatus.EHANCE_NOT_YET:
                    case TechnologyStatus.EVOLUTION:
                    case TechnologyStatus.EVOLUTION_NOT_YET:
                        var currentStep = TecStep;

                        // Below the last step, the next step is returned, so step 2 of 3 gives
                        // step 3; at the last step null is returned, and callers must allow for
                        // it.
                        if (currentStep != SettingsData.GetStepMax())
                        {
                            return GetArmyByStep(currentStep + 1);
                        }
                        else
                        {
                            DebugEx.LogWarning("err! 科技院部隊已達最高階, 無下階段部隊 TecStatus:" + TecStatus + "   ID:" + TecID);
                            return null;
                        }

                    case TechnologyStatus.MAX:
                    default:
                        DebugEx.LogWarning("err! 科技院部隊已達最高階, 無下階段部隊TecStatus:" + TecStatus + "   ID:" + TecID);
                        return null;
                }
            }
        }

        /// <summary>
        /// 獲取目前部隊條件物件
        /// </summary>
        public TechnologyConditionStruct GetCurrentConStruct
        {
            get
            {
                var currentArmy = CurrentArmyByStep();
                // The condition struct comes from the current army's TecCondition, so a locked
                // entry uses step 1's condition.
                return GetCondStruct(currentArmy.TecCondition);
            }
        }

        /// <summary>
        /// 科技等級 判斷狀態
        /// </summary>
        public TechnologyStatus TecStatus
        {
            get
            {
                var currentArmy = CurrentArmyByStep();
                var conStruct = GetCurrentConStruct;
                // This player-level check gates the CAN_UNLOCK, EVOLUTION and EHANCE results
                // below; without it each of them falls back to its not-yet state.
                bool playerIsUp = SettingsData.PlayerLevelIsYet(currentArmy.FoundationsTecLV);

                // 還未解鎖
                if (!TechnologyData.DoesLock(TecID))
                {
                    // 判斷是否滿足解鎖的條件
                    if (conStruct.ReachUnlockYet())
                    {
                        if (playerIsUp)
                            return TechnologyStatus.CAN_UNLOCK;
                    }

                    return TechnologyStatus.LOCK;
                }

                // From here on the entry is unlocked, and the choice is made between the
                // full-level branch and the enhance branch.
                var levelMax = currentArmy.LevelMax;

                // 當等級達到最高時
                if (currentArmy.Level == levelMax)
                {
                    // 是否達到最終等級
                    if (TecStep == SettingsData.GetStepMax())
                        return TechnologyStatus.MAX;

                    // 當達到可進化等級時
                    if (conStruct.ReachEvolutionYet())
                    {
                        if (playerIsUp)
                            return TechnologyStatus.EVOLUTION;
                    }

                    return TechnologyStatus.EVOLUTION_NOT_YET;
                }

                // 未滿等
                if (ReachUpgradeYet)
                {
                    if (playerIsUp)
                        return TechnologyStatus.EHANCE;
                }
                return TechnologyStatus.EHANCE_NOT_YET;
            }
        }

        /// <summary>
        /// 判斷是否玩家等級提升科技等級
        /// </summary>
        public bool PlayerLevelIsYet
        {
            get
            {
                // MAX returns false before the settings are checked.
                if (TecStatus == TechnologyStatus.MAX)
                    return false;

                var currentArmy = CurrentArmyByStep();
                return SettingsData.PlayerLevelIsYet(currentArmy.FoundationsTecLV);
            }
        }

        /// <summary>
        /// 由階段獲取部隊資訊
        /// </summary>
        /// <param name="nStep"></param>
        /// <returns></returns>
        public PlayerNewArmy GetArmyByStep(int nStep)
        {
            var armyID = SettingsData.GetArmyIDbyStep(nStep);
            // The army is built from TecID and the step alone.
            PlayerNewArmy army = new PlayerNewArmy(TecID, nStep);
            return army;
        }

        /// <summary>
        /// 強化部隊所需的資源
        /// </summary>
        public IResourceItem[] NeedResourceForEnhance
        {
            get
            {
                IResourceItem[] items = new IResourceItem[2];
                var coin = global::Common.Resource.PBResource.GetResoureItemFromPackage(ResourceItemType.MONEY, NeedCoinForEnhance);
                var chip = global::Common.Resource.PBResource.GetResoureItemFromPackage(ResourceItemType.ARMY_CHIP, NeedChipForEnhance, NeedChipIDForEnhance);
                // Index 0 holds the chips and index 1 holds the coins.
                items[0] = chip;
                items[1] = coin;
                return items;
            }
        }

        /// <summary>
        /// 強化所需的材料ID
        /// </summary>
        public int NeedChipIDForEnhance
        {
            get
            {
                var currentArmy = CurrentArmyByStep();

                // The id joins the digits of the race and the step: race 3 and step 2 give "32",
                // so 32.
                string str = (int)currentArmy.Racial + TecStep.ToString();
                return int.Parse(str);
            }
        }

        /// <summary>
        /// 強化部隊所需材料
        /// </summary>
        public int NeedChipForEnhance
        {
            get
            {
                var currentArmy = CurrentArmyByStep();
                // The cost is zero when the entry is locked (level 0) or already at its level cap.
                if (TecLV >= currentArmy.LevelMax || TecLV == 0)
                    return 0;

                double chipMax = PBSettingsV3.Level.GetArmyChipByLvStep(TecStep, TecLV);
                double chipMin = PBSettingsV3.Level.GetArmyChipByLvStep(TecStep, TecLV + 1);

                // The cost is the difference between the table values at level+1 and at level;
                // values of 100 and 150 give 50, and the cast drops any fraction.
                return (int)(chipMin - chipMax);
            }
        }

        /// <summary>
        /// 強化所需金幣
        /// </summary>
        public int NeedCoinForEnhance
        {
            get
            {
                var currentArmy = CurrentArmyByStep();
                if (TecLV >= currentArmy.LevelMax || TecLV == 0)
                    return 0;

                double upFactor = PBSettingsV3.Fixed[2309].Value;
                double upPower = PBSettingsV3.Fixed[2310].Value;

                float star = UnityEngine.Mathf.Pow(currentArmy.Star, (float)upPower);

                // The coin cost is chips × Fixed[2309] × star^Fixed[2310]; for example, 50 chips,
                // a factor of 2, star 3 and a power of 1 give 300, which is then rounded up to a
                // whole number.
                double enhanceCoin = NeedChipForEnhance * upFactor * star;

                return UnityEngine.Mathf.CeilToInt((float)enhanceCoin);
            }
        }

        /// <summary>
        /// 能否升級
        /// </summary>
        public bool ReachUpgradeYet
        {
            get
            {
                int chipHave = UserData.GetArmyChipItemNum(NeedChipIDForEnhance);
                int coinHave = UserData.Money;

                // When nothing is needed, both checks pass, so a level-0 or full-level entry
                // reports true here.
                if (NeedCoinForEnhance > coinHave)
                    return false;

                if (NeedChipForEnhance > chipHave)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// 根據CID 生成條件
        /// </summary>
        /// <param name="CID"></param>
        /// <returns></returns>
        public TechnologyConditionStruct GetCondStruct(int CID)
        {
            // Each call builds a new condition struct, so no state is shared between calls.
            TechnologyConditionStruct conStruct = new TechnologyConditionStruct(CID);
            return conStruct;
        }
    }


}
