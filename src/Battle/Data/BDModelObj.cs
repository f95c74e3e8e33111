/*
 * Forms the abstract base of a battle unit, holding its model data, a clamped HP value, a buffer
 * manager and three skill lists filled by SetSkill. Passive skills reach the shared passive pool
 * on BattleDataV2.Instance in two steps. First, UpdateAbilityState (or a subclass) stages them in
 * _readyPassive. Then InsertReadyPassiveGroup forwards those that match the given timing types,
 * together with passives granted by Passive buffers. Ability values are the model base plus a
 * percent bonus, where the percent combines the model rate and UpAbilityRate buffers; both the
 * percent and the final value are clamped by the battle settings. SetSkill must run before
 * UpdateAbilityState, or there is nothing to stage.
 */
using System.Collections.Generic;

namespace Battle.Data
{
    public abstract class BDModelObj
    {
        /// <summary>
        /// Holds the ability skills, both active and passive. Normal attacks are kept separately in
        /// _objNormalAttack, and all of them are actives.
        /// </summary>
        protected List<BDBaseSkill> _objBaseAction;
        protected List<BDActive> _objNormalAttack;
        /// <summary>
        /// Holds passives waiting for a timing check. It is filled by AddReadyPassive and emptied
        /// only by ClearReadyPassive.
        /// </summary>
        protected List<BDPassive> _readyPassive;
        private int _hp;

        public BDModelObj(BDModel modelData)
        {
            this.BDModel = modelData;
            _readyPassive = new List<BDPassive>();
            _objBaseAction = new List<BDBaseSkill>();
            _objNormalAttack = new List<BDActive>();
            Buffer = new BDBufferManager(null);
            IsTauntIng = false;
        }

        protected BattleDataV2 BData
        {
            get
            {
                // Every unit reads and writes the same singleton, so passives from all units land
                // in one pool.
                return BattleDataV2.Instance;
            }
        }

        /// <summary>
        /// Model資料
        /// </summary>
        public BDModel BDModel
        {
            get; private set;
        }

        public virtual PlayerAttribute Attribute
        {
            get
            {
                return this.BDModel.Attribute;
            }
        }

        public virtual PlayerKind Kind
        {
            get
            {
                return this.BDModel.Kind;
            }
        }

        public PlayerSep1 Sep
        {
            get
            {
                return this.BDModel.Sep;
            }
        }

        /// <summary>
        /// 是否有永續技
        /// </summary>
        public bool IsHavePassiveAction
        {
            get
            {
                // Counts only the staged passives, not every passive the unit owns.
                return _readyPassive.Count > 0;
            }
        }

        /// <summary>
        /// Buffer管理器
        /// </summary>
        public BDBufferManager Buffer
        {
            get; private set;
        }

        /// <summary>
        /// 是否可行動
        /// </summary>
        public virtual bool IsCanAtk
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// 目前HP
        /// </summary>
        public virtual int Hp
        {
            get
            {
                return _hp;
            }
            set
            {
                // The clamp uses MaxHp at the moment of writing. With MaxHp 100, writing 130
                // stores 100 and writing -5 stores 0. Lowering MaxHp later does not re-clamp Hp,
                // so set MaxHp first.
                _hp = value;
                if (_hp > MaxHp)
                {
                    _hp = MaxHp;
                }
                else if (_hp < 0)
                {
                    _hp = 0;
                }
            }
        }

        /// <summary>
        /// 最大HP
        /// </summary>
        public virtual int MaxHp
        {
            get; set;
        }

        public virtual int Gas
        {
            get
            {
                return 0;
            }
            set
            {

            }
        }

        public virtual int MaxGas
        {
            get
            {
                return 0;
            }
            set
            {

            }
        }

        /// <summary>
        /// 血量百分比
        /// </summary>
        public int RemainHpPercent
        {
            get
            {
                // Hands the raw Hp/MaxHp ratio to ExRateToPercent, whereas GetRemainHpPercent
                // multiplies it by 100 before its own conversion.
                return ((float)Hp / (float)MaxHp).ExRateToPercent();
            }
        }

        /// <summary>
        /// 是否已死亡
        /// </summary>
        public virtual bool IsDead
        {
            get
            {
                // Since the setter never stores a negative value, this is true exactly when Hp is
                // 0.
                return Hp <= 0;
            }
        }

        /// <summary>
        /// 是否正在挑釁
        /// </summary>
        public bool IsTauntIng
        {
            get; set;
        }

        public void OnDestroy()
        {
            // Clears every buffer held by this unit's manager.
            Buffer.RemoveAllBuffer();
        }

        /// <summary>
        /// 取得準備永續技
        /// </summary>
        public void AddReadyPassive(BDPassive passive)
        {
            _readyPassive.Add(passive);
        }

        /// <summary>
        /// 清除準備的永續技
        /// </summary>
        public void ClearReadyPassive()
        {
            _readyPassive.Clear();
        }

        /// <summary>
        /// 被移除佇列時處理
        /// </summary>
        public virtual void OnRemoveObj()
        {

        }

        /// <summary>
        /// 取得本行位置
        /// </summary>
        /// <returns>本行位置集合</returns>
        public virtual List<int> GetMyRow()
        {
            // The base unit has no board position and returns an empty list; subclasses override
            // this.
            return new List<int>();
        }

        public virtual List<int> GetMyCol()
        {
            return new List<int>();
        }

        public virtual void SetSkill(IBDActionObj self)
        {
            // Each ability becomes an active or a passive instance bound to self, and other types
            // are skipped.
            List<SkillDataStruct> abilityDatas = this.BDModel.GetAbilityDatas();
            for (int i = 0; i < abilityDatas.Count; i++)
            {
                SkillDataStruct skillData = abilityDatas[i];
                switch (skillData.Type)
                {
                    case ActionType.Active:
                        _objBaseAction.Add(BDActive.Create(skillData.Id, self));
                        break;

                    case ActionType.Passive:
                        _objBaseAction.Add(BDPassive.Create(skillData.Id, self));
                        break;
                }
            }

            List<SkillDataStruct> normalAttackData = this.BDModel.GetNormalAttackData();
            for (int i = 0; i < normalAttackData.Count; i++)
            {
                SkillDataStruct skillData = normalAttackData[i];
                // Normal attacks are always created as actives, whatever their Type field says.
                _objNormalAttack.Add(BDActive.Create(skillData.Id, self));
            }
        }

        public void UpdateAbilityState()
        {
            // Only passives are staged. Calling this again appends them again, because nothing
            // deduplicates the list.
            for (int i = 0; i < _objBaseAction.Count; i++)
            {
                BDBaseSkill baseAction = _objBaseAction[i];
                if (baseAction.BaseType == ActionType.Passive)
                {
                    AddReadyPassive((BDPassive)baseAction);
                }
            }
        }

        public void OnAddBuffer(BDBaseBuffer buffer)
        {
            // Buffers sent to a unit with Hp 0 are silently dropped.
            if (Hp > 0)
            {
                //加入buff
                Buffer.AddBuffer(buffer);
            }
        }

        public void OnRemoveBuffer(BDBaseBuffer buffer)
        {
            Buffer.RemoveBuffer(buffer);
        }

        /// <summary>
        /// 取得所有Buffer
        /// </summary>
        public List<BDBaseBuffer> GetAllBuffers()
        {
            return Buffer.GetAllBuffers();
        }

        /// <summary>
        /// 取得特殊幾種Buff
        /// </summary>
        /// <param name="type"></param>
        public List<BDBaseBuffer> GetBuffers(BufferType type)
        {
            return Buffer.GetBuffers(type);
        }

        /// <summary>
        /// 取得狀態等級
        /// </summary>
        public BufferStateLevel GetBufferLevel()
        {
            // Two buffs and one debuff give Combo, buffs alone give Good, and debuffs alone give
            // Bad.
            if (Buffer.BuffCount > 0 && Buffer.DebuffCount > 0)
            {
                return BufferStateLevel.Combo;
            }
            else if (Buffer.BuffCount > 0)
            {
                return BufferStateLevel.Good;
            }
            else if (Buffer.DebuffCount > 0)
            {
                return BufferStateLevel.Bad;
            }
            else
            {
                return BufferStateLevel.Nothing;
            }
        }

        /// <summary>
        /// 是否恐慌
        /// </summary>
        public bool IsDaze()
        {
            // Passes only the Daze-type buffers to BDBuffer_Daze.IsDaze for the verdict.
            return BDBuffer_Daze.IsDaze(Buffer.GetBuffers(BufferType.Daze));
        }

        /// <summary>
        /// 更新行動
        /// </summary>
        public virtual void UpdateActiveAction()
        {

        }

        /// <summary>
        /// 更新永動技
        /// </summary>
        public virtual void UpdatePassiveAction()
        {

        }

        /// <summary>
        /// 插入準備中的永動技
        /// </summary>
        public void InsertReadyPassiveGroup(List<TimingType> timingTypes, BDConditionParam param = null)
        {
            //技能
            for (int i = 0, index = _readyPassive.Count; i < index; i++)
            {
                // The loop caches the count at its start, so any passives added during it are not
                // checked. After the staged skills, the passives produced by Passive-type buffers
                // for the same timing types are added to the pool as well.
                if (_readyPassive[i].IsEnough(timingTypes) == true)
                {
                    BData.Passive.AddPassive(_readyPassive[i], param);
                }
            }

            //Buff
            BData.Passive.AddPassives(BDBuffer_Passive.GetPassives(Buffer.GetBuffers(BufferType.Passive), timingTypes, param), param);
        }

        public int GetAbility(PlayerAbility ability, BDConditionParam param = null)
        {
            int baseAbility = this.BDModel.GetBaseAbility(ability);
            int addAbility = 0;

            // ability.To() maps the ability to its rate type. The percent bonus is taken from the
            // base value, and the summed total is clamped by CheckAbilityRange.
            int percentAddAbility = NumberExtension.ExMultipliedByPercent((baseAbility + addAbility), GetPercent(ability.To(), param));
            int allAbility = baseAbility + addAbility + percentAddAbility;

            //檢查範圍上下限
            allAbility = Common.Settings.PBSettingsV3.BattleValue.CheckAbilityRange(allAbility, ability);
            return allAbility;
        }

        public int GetPercent(PlayerAbilityRate type, BDConditionParam param)
        {
            int basePercent = this.BDModel.GetPercent(type);
            // Only UpAbilityRate buffers of this rate type count, and they are evaluated against
            // param. For example, a model rate of 10 plus buffers adding 5 gives 15 before the
            // range check.
            int addRate = BDBuffer_UpAbilityRate.GetAddRate(Buffer.GetBuffers(BufferType.UpAbilityRate), type, param);
            int allPercent = basePercent + addRate;

            //檢查範圍上下限
            allPercent = Common.Settings.PBSettingsV3.BattleValue.CheckAbilityRateRange(allPercent, type);
            return allPercent;
        }

        public override string ToString()
        {
            // Atk and Def go through GetAbility, so the text reflects the current buffers.
            return string.Format("Oid: {0}, 姓名: {1}, 部隊: {2}, 屬性: {3}, HP: {4}, ATK: {5}, DEF: {6}",
                this.BDModel.OrderId,
                this.BDModel.Name,
                this.BDModel.Sep,
                this.Attribute,
                this.Hp, this.GetAbility(PlayerAbility.Atk), this.GetAbility(PlayerAbility.Def));
        }

        public int GetRemainHpPercent()
        {
            // Scales the ratio to 0–100 before calling ExCeiling.
            return (((float)Hp / (float)MaxHp) * 100f).ExCeiling();
        }
    }
}
