/*
 * Holds running statistics for one battle: mostly plain counters, plus a best-combo value that
 * only rises, an escaped-monster Json built on demand and a per-type treasure tally.
 */
using System.Collections.Generic;
using Common;
using Common.Settings;
using UnityEngine;

namespace Battle.Data
{
    /// <summary>
    /// 戰鬥數值紀錄
    /// </summary>
    public class BDRecord
    {
        private int _nowContinueCount;
        private int _maxCombo;
        /// <summary>
        /// Count of treasures obtained per type; a missing key means none were obtained.
        /// </summary>
        private Dictionary<TreasureType, int> _obtainTreasures;

        public BDRecord()
        {
            _nowContinueCount = 0;
            _maxCombo = 0;
            DumpNum = 0;
            UseMainSkill = 0;

            _obtainTreasures = new Dictionary<TreasureType, int>();

            RunawayData = null;
            KillMonsterNum = 0;
        }

        /// <summary>
        /// 可連續攻擊次數上限
        /// </summary>
        public int MaxContinueCount
        {
            // Read from settings entry 31 on each access rather than stored.
            get { return Common.Settings.PBSettingsV3.BattleValue[31].Value; }
        }

        /// <summary>
        /// 當前連續攻擊次數
        /// </summary>
        public int NowContinueCount
        {
            get { return _nowContinueCount; }
            set { _nowContinueCount = value; }
        }

        /// <summary>
        /// 最大Combo次數
        /// </summary>
        public int MaxCombo
        {
            get { return _maxCombo; }
            set
            {
                // Keeps the highest value ever assigned: setting 5 and then 3 leaves MaxCombo at
                // 5.
                if (value > _maxCombo)
                {
                    _maxCombo = value;
                }
            }
        }

        /// <summary>
        /// 總分解拼圖次數
        /// </summary>
        public int DumpNum { get; set; }

        /// <summary>
        /// 使用主動技次數
        /// </summary>
        public int UseMainSkill { get; set; }

        /// <summary>
        /// 逃跑的怪獸紀錄
        /// </summary>
        public Json RunawayData { get; private set; }

        public void AddRunawayMonster(int step, int orderId)
        {
            // The Json array is created on the first escape, so RunawayData stays null in a battle
            // where no monster ran away.
            if (RunawayData == null)
            {
                RunawayData = new Json();
                RunawayData.IsArray = true;
            }

            // Writing at index Count appends to the end; each entry is a two-element array [step,
            // orderId], for example [ 2, 7 ].
            RunawayData[RunawayData.Count] = Json.Parse(string.Format("[ {0}, {1} ]", step, orderId));
        }

        /// <summary>
        /// 擊敗怪獸數
        /// </summary>
        public int KillMonsterNum { get; set; }

        /// <summary>
        /// 取得寶箱，最後給伺服器結算
        /// </summary>
        /// <param name="type"></param>
        public void AddTreasure(TreasureType type)
        {
            // None is never counted.
            if (type == TreasureType.None)
            {
                return;
            }

            // The first treasure of a type stores 1, and each later one adds 1.
            if (_obtainTreasures.ContainsKey(type))
            {
                _obtainTreasures[type] += 1;
            }
            else
            {
                _obtainTreasures.Add(type, 1);
            }
        }

        /// <summary>
        /// 取得寶箱數量
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public int GetTreasuresNum(TreasureType type)
        {
            if (_obtainTreasures.ContainsKey(type))
            {
                return _obtainTreasures[type];
            }

            // Types never added report 0 instead of throwing.
            return 0;
        }
    }
}
