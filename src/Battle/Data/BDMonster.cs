/*
 * Abstract battle data for a monster that keeps its location, width, preparation time and dropped
 * treasure, and maps skill ids to rows in the DefA and DefS skill tables. Subclasses supply the
 * ids and limits by overriding the virtual members, and each of those throws NotSupportedException
 * if left as is. GetActiveMode picks a cooldown and an active mode for a given turn, first from a
 * fixed custom sequence and then by cycling through a repeating list.
 */
using System.Collections.Generic;
using Common.Settings;
using Common.Settings.TablesV3;

namespace Battle.Data
{
    /// <summary>
    /// 戰鬥怪物
    /// </summary>
    public abstract class BDMonster : BDModel
    {
        /// <summary>
        /// 怪物
        /// </summary>
        public BDMonster(int order, int id, int location, int size, int preparationTime, TreasureType treasureType)
            : base(order, id)
        {
            Location = location;
            Size = size;
            PreparationTime = preparationTime;
            DropTreasure = treasureType;
        }
        /// <summary>
        /// 位置
        /// </summary>
        public int Location { get; private set; }
        /// <summary>
        /// 寬度
        /// </summary>
        public int Size { get; private set; }
        /// <summary>
        /// 準備時間
        /// </summary>
        public int PreparationTime { get; private set; }
        /// <summary>
        /// 掉落寶箱
        /// </summary>
        public TreasureType DropTreasure { get; private set; }
        /// <summary>
        /// 主動/防守技使用模式
        /// </summary>
        public int ActiveModeId { get; protected set; }

        #region Defence

        /// <summary>
        /// 取得防守技表
        /// </summary>
        protected SkillTable.DefATable.Row DefAbilityRow(int id) { return PBSettingsV3.Skill.DefA[id]; }

        /// <summary>
        /// 取得明牌技表
        /// </summary>
        protected SkillTable.DefSTable.Row OpenSkillRow(int id) { return PBSettingsV3.Skill.DefS[id]; }

        /// <summary>
        /// 取得防守用主動技表
        /// </summary>
        protected SkillTable.DefSTable.Row DefSkillRow(int id) { return PBSettingsV3.Skill.DefS[id]; }

        /// <summary>
        /// 取得所有防守技屬性
        /// </summary>
        public override List<SkillDataStruct> GetAbilityDatas()
        {
            List<SkillDataStruct> result = new List<SkillDataStruct>();
            // Indices run from 1 to MaxDefAbilityNum inclusive. The list is empty when the limit
            // is 0 or less.
            for (int index = 1, max = MaxDefAbilityNum; index <= max; ++index)
            {
                result.AddRange(GetDefAData(index));
            }
            return result;
        }

        /// <summary>
        /// 對應的資料庫主鍵 (_ _|||)
        /// </summary>
        public virtual int KindRefId { get { throw new System.NotSupportedException("KindRefId必須被override"); } }

        /// <summary>
        /// 是Boss
        /// </summary>
        public virtual bool IsBoss { get { throw new System.NotSupportedException("IsBoss必須被override"); } }

        /// <summary>
        /// 依回合數取得CD與啟動技MODE
        /// </summary>
        /// <param name="activeCount">回合數</param>
        /// <param name="cd">CD</param>
        /// <param name="activeMode">啟動技MODE</param>
        public void GetActiveMode(int activeCount, ref int cd, ref int activeMode)
        {
            var monsterMode = PBSettingsV3.BattleValue.MonsterMode[ActiveModeId];

            // Turns 1 to CustomNum use the custom sequence. Later turns use the cycle only when
            // CycleNum is positive. Otherwise cd and activeMode keep the caller's values, and only
            // the fix-ups below apply.
            if (monsterMode.CustomNum >= activeCount)
            {
                cd = monsterMode.GetCustomCd(activeCount);
                activeMode = monsterMode.GetCustomActive(activeCount);
            }
            else if (monsterMode.CycleNum > 0)
            {
                int prevCount = activeCount - monsterMode.CustomNum;
                // The turn is mapped into 1..CycleNum after the custom turns. With CustomNum 3,
                // CycleNum 4 and activeCount 8, prevCount is 5 and cycleCount is ((5-1)%4)+1 = 1.
                // Turn 7 gives 4, the last step of the cycle.
                int cycleCount = ((prevCount - 1) % monsterMode.CycleNum) + 1;
                cd = monsterMode.GetCycleCd(cycleCount);
                activeMode = monsterMode.GetCycleActive(cycleCount);
            }
            // A missing or non-positive cooldown falls back to 2.
            if (cd <= 0) cd = 2;
            // Modes outside 0..MaxDefSkillNum are reset to 0, so the subclass must override
            // MaxDefSkillNum.
            if (activeMode < 0 || activeMode > MaxDefSkillNum) activeMode = 0;
        }

        /// <summary>
        /// 防衛普攻編號
        /// </summary>
        public virtual int DefNormalAttackId { get { throw new System.NotSupportedException("DefNormalAttackId必須被override"); } }

        public override List<SkillDataStruct> GetNormalAttackData()
        {
            // The normal attack is read from the DefS table, the same table as open and defence
            // skills.
            return DefSkillRow(DefNormalAttackId).GetStructs();
        }


        /// <summary>
        /// 主動技兩大分類的玩家技能上限
        /// </summary>
        public virtual int MaxDefAbilityNum { get { throw new System.NotSupportedException("MaxDefAbilityNum必須被override"); } }

        /// <summary>
        /// The index is one-based when GetAbilityDatas calls this.
        /// </summary>
        public virtual int GetDefAbilityId(int index) { throw new System.NotSupportedException("GetDefAbilityId必須被override"); }

        public Json GetDefAbilityIcons(int index)
        {
            // The icon, description and data getters below each resolve the id through the
            // subclass and then read the DefA row.
            var abilityId = GetDefAbilityId(index);
            return DefAbilityRow(abilityId).Icon;
        }

        public string GetDefAbilityDescription(int index)
        {
            var abilityId = GetDefAbilityId(index);
            return DefAbilityRow(abilityId).Description;
        }

        public List<SkillDataStruct> GetDefAData(int index)
        {
            var abilityId = GetDefAbilityId(index);
            return DefAbilityRow(abilityId).GetStructs();
        }


        /// <summary>
        /// 明牌技數量上限
        /// </summary>
        public virtual int MaxOpenSkillNum { get { throw new System.NotSupportedException("MaxOpenSkillNum必須被override"); } }

        public virtual int GetOpenSkillId(int index) { throw new System.NotSupportedException("GetOpenSkillId必須被override"); }

        public string GetOpenSkillName(int index)
        {
            // The open-skill getters go through the DefS table, like the defence-skill getters.
            return OpenSkillRow(GetOpenSkillId(index)).Name;
        }

        public string GetOpenSkillDescription(int index)
        {
            return OpenSkillRow(GetOpenSkillId(index)).Description;
        }

        public List<SkillDataStruct> GetOpenSData(int index)
        {
            return OpenSkillRow(GetOpenSkillId(index)).GetStructs();
        }

        /// <summary>
        /// 玩家主動技兩大分類的玩家技能上限
        /// </summary>
        public virtual int MaxDefSkillNum { get { throw new System.NotSupportedException("MaxDefSkillNum必須被override"); } }

        public virtual int GetDefSkillId(int index) { throw new System.NotSupportedException("GetDefSkillId必須被override"); }

        public string GetDefSkillName(int index)
        {
            var skillId = GetDefSkillId(index);
            return DefSkillRow(skillId).Name;
        }

        public string GetDefSkillDescription(int index)
        {
            var skillId = GetDefSkillId(index);
            return DefSkillRow(skillId).Description;
        }

        public List<SkillDataStruct> GetDefSData(int index)
        {
            var skillId = GetDefSkillId(index);
            return DefSkillRow(skillId).GetStructs();
        }

        #endregion

        #region Overrides of Object

        public override string ToString()
        {
            // Appends the placement and drop fields to the base class's text.
            return string.Format("{0}, 位置: {1}, 寬度: {2}, 準備時間: {3}, 掉落: {4}", base.ToString(), Location, Size, PreparationTime, DropTreasure);
        }

        #endregion

    }
}
