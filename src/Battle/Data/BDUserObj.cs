/*
 * Represents the player's core as a battle target whose Hp is the pooled Hp of the whole team. It
 * picks a main attribute by a weighted random draw, with a counter that forces the user's
 * highest-rate attribute after too many misses. Damage or healing through OnAddHp updates the
 * game-over flag, and map movement requested on the core is passed to the battle map. Stat and
 * buffer members of the interface are forwarded to the model object it builds on.
 */
using System.Collections.Generic;
using Common.Settings;
using MT19937;

namespace Battle.Data
{
    public class BDUserObj : BDModelObj, IBDActionObj
    {
        /// <summary>
        /// The attribute with the highest configured rate, fixed when the object is built.
        /// </summary>
        PlayerAttribute _maxRateAttribute;
        /// <summary>
        /// Counts consecutive GetMainAttribute draws that missed _maxRateAttribute.
        /// </summary>
        int _maxRateAttributeBase;

        public BDUserObj(BDModel modelData)
            : base(modelData)
        {
            // Max Hp is the sum of every hero's Hp ability across the teams, e.g. heroes with 300,
            // 250 and 450 Hp give a core of 1000.
            int hp = 0;
            foreach (var data in BData.Teams.GetAllHeroData())
                hp += data.GetAbility(PlayerAbility.Hp);

            MaxHp = hp;
            Hp = MaxHp;
            IsGameOver = false;
            // User casts BDModel to BDUser, so the model passed in must be a BDUser or this line
            // throws InvalidCastException.
            _maxRateAttribute = User.AttributeRate.GetMaxRateAttribute();
            _maxRateAttributeBase = 0;
        }

        public bool IsGameOver { get; set; }

        public BDUser User
        {
            get { return (BDUser)BDModel; }
        }

        public PlayerAttribute GetMainAttribute()
        {
            // The weights are the user's per-attribute rates plus any buffer bonus, as worked out
            // by GetShapeRate.
            var attribute = BData.Random.GetAttribute(
                GetShapeRate(PlayerAttribute.Blue),
                GetShapeRate(PlayerAttribute.Red),
                GetShapeRate(PlayerAttribute.Green),
                GetShapeRate(PlayerAttribute.Yellow)
                );

            // Drawing the top attribute naturally resets the miss counter.
            if (attribute == _maxRateAttribute)
            {
                _maxRateAttributeBase = 0;
                return attribute;
            }

            // Misses pass through until the counter reaches the threshold in
            // PBSettingsV3.BattleValue[4]. With a threshold of 3, three misses are returned as
            // drawn (counter 1, 2, 3), and the fourth miss is replaced by _maxRateAttribute and
            // resets the counter.
            if (_maxRateAttributeBase < PBSettingsV3.BattleValue[4].Value)
            {
                _maxRateAttributeBase++;
                return attribute;
            }
            else
            {
                _maxRateAttributeBase = 0;
                return _maxRateAttribute;
            }
        }

        public int GetShapeRate(PlayerAttribute attribute)
        {
            // The base rate from the user's attribute table, plus the bonus that
            // BDBuffer_UpShapeAttribute.GetRate works out from the active UpShapeAttribute
            // buffers.
            return User.AttributeRate.GetRate(attribute) +
                BDBuffer_UpShapeAttribute.GetRate(Buffer.GetBuffers(BufferType.UpShapeAttribute), attribute);
        }
        #region BDObj
        /// <summary>
        /// The core reports itself as BattleTargetType.Core, is identified by its model's order id
        /// and name, and has no board position.
        /// </summary>
        public BattleTargetType ObjType { get { return BattleTargetType.Core; } }
        public int ObjIndex { get { return BDModel.OrderId; } }
        public string ObjName { get { return BDModel.Name; } }
        public bool IsBuildingDead { get { return false; } }
        public int CenterRow { get { return 0; } }
        public int CenterCol { get { return 0; } }
        #endregion
        public BDArray GetArray() { return null; }
        public int GetEnemyAbilityAverage(PlayerAbility ability)
        {
            int num = 0;
            var monsters = BData.Monster.GetAllMonsters();

            // Returns 0 when there are no monsters, which also keeps the division below from
            // dividing by zero.
            if (monsters.Count == 0)
                return num;

            foreach (var data in monsters)
                num += data.GetAbility(ability);

            // Integer division truncates: monster values 10 and 11 average to 10.
            return num / monsters.Count;
        }
        public bool IsEmpty { get { return false; } }
        public bool IsOnlyAttributeObj { get { return false; } }
        #region IBDActionObj

        public bool IsFloorID(int A)
        {
            return false;
        }

        public bool OnAddHp(int num)
        {
            // A negative num applies damage. IsGameOver is recomputed on every call, so it turns
            // true at 0 or below and turns false again if Hp rises above 0.
            Hp += num;
            IsGameOver = Hp <= 0;
            return true;
        }

        /// <summary>
        /// Gas, cooldown, attribute, floor, building and similar hooks are refused with false on
        /// the core.
        /// </summary>
        public bool OnAddGas(int num)
        {
            return false;
        }

        public bool OnAddCD(int num)
        {
            return false;
        }

        public bool OnChangeAttribute(PlayerAttribute attribute)
        {
            return false;
        }

        public bool OnAddFloor(BDMapFloorObj obj)
        {
            return false;
        }

        public bool OnAddBuilding(BDBuildingObj obj)
        {
            return false;
        }

        public bool OnRemove()
        {
            return false;
        }

        public bool OnReset()
        {
            return false;
        }

        public bool OnCall(BDModel model, PlayerAttribute attribute)
        {
            return false;
        }

        public bool OnExchange()
        {
            return false;
        }

        public bool OnMoveMap(DirectionType direction, int shiftNum, List<int> addFloorIndexs)
        {
            // The move arguments pass straight to BData.Map.Move, and the call always reports
            // success.
            BData.Map.Move(direction, shiftNum, addFloorIndexs);
            return true;
        }

        public int GetBattleDef(BDConditionParam param = null)
        {
            // Defence is the Def ability, read through GetAbility with the same condition
            // parameter.
            return GetAbility(PlayerAbility.Def, param);
        }

        public int GetExHurtRate(BDConditionParam param = null)
        {
            return 0;
        }

        public RelationType GetAttributeRelation(PlayerAttribute selfAttribute, PlayerAttribute targetAttribute)
        {
            return RelationType.Normal;
        }

        public float GetComboAddRate()
        {
            return 0;
        }

        public bool IsInColRangeAnyway(int A, int B)
        {
            return false;
        }

        public bool IsInRowRange(int A, int B)
        {
            return false;
        }

        public bool IsInColRange(int A, int B)
        {
            return false;
        }

        public bool IsMonsterAheadOfMe(int A, int B, int C, int D, int E)
        {
            return false;
        }

        public bool IsAlliesHpNotMax()
        {
            // Only the core's own pooled Hp is checked: true while Hp is below MaxHp.
            return Hp < MaxHp;
        }

        public bool IsHpCompareMaxHp(int A, int B)
        {
            // A is cast to EquationType to choose the comparison; B goes through ExPercentToRate,
            // scales MaxHp and is rounded by ExCeiling to form the right-hand side.
            return MathMethod.IsEquation(Hp, (EquationType)A, (MaxHp * B.ExPercentToRate()).ExCeiling());
        }

        public bool IsUnitAmountAhead(int A, int B, int C, int D, int E)
        {
            return false;
        }

        public bool IsFloorAmountAhead(int A, int B, int C)
        {
            return false;
        }

        public bool IsTargetAheadOfMe(IBDActionObj Target)
        {
            return false;
        }

        /// <summary>
        /// There is no default target, and the list queries below return new empty lists, so
        /// effects aimed from the core find nothing.
        /// </summary>
        public IBDActionObj GetTarget_Default()
        {
            return null;
        }

        public List<IBDActionObj> GetTarget_AheadEnemy()
        {
            return new List<IBDActionObj>();
        }

        public List<IBDActionObj> GetTarget_AheadEmptyBlock()
        {
            return new List<IBDActionObj>();
        }

        public List<IBDActionObj> GetTarget_AheadMapBlock()
        {
            return new List<IBDActionObj>();
        }

        public List<IBDActionObj> GetTargetRange_Up(int num)
        {
            return new List<IBDActionObj>();
        }

        public List<IBDActionObj> GetTargetRange_Down(int num)
        {
            return new List<IBDActionObj>();
        }

        public List<IBDActionObj> GetTargetRange_Left(int num)
        {
            return new List<IBDActionObj>();
        }

        public List<IBDActionObj> GetTargetRange_Right(int num)
        {
            return new List<IBDActionObj>();
        }

        public List<IBDActionObj> GetTargetRange_UpDown(int num)
        {
            return new List<IBDActionObj>();
        }

        public List<IBDActionObj> GetTargetRange_LeftRight(int num)
        {
            return new List<IBDActionObj>();
        }

        public List<IBDActionObj> GetTargetRange_Around(int num)
        {
            return new List<IBDActionObj>();
        }

        public List<IBDActionObj> GetTargetRange_Cross(int num)
        {
            return new List<IBDActionObj>();
        }

        public List<IBDActionObj> GetTargetRange_X(int num)
        {
            return new List<IBDActionObj>();
        }

        public List<IBDActionObj> GetTargetRange_XUp(int num)
        {
            return new List<IBDActionObj>();
        }

        public List<IBDActionObj> GetTargetRange_XDown(int num)
        {
            return new List<IBDActionObj>();
        }

        public List<IBDActionObj> GetTargetRange_InArray()
        {
            return new List<IBDActionObj>();
        }
        #endregion

        #region IBDActionObj (Redirect)
        /// <summary>
        /// These explicit implementations forward the interface members to the members of the same
        /// name that the class has through its base type.
        /// </summary>
        int IBDActionObj.GetAbility(PlayerAbility ability, BDConditionParam param)
        {
            return GetAbility(ability, param);
        }
        int IBDActionObj.GetPercent(PlayerAbilityRate type, BDConditionParam param)
        {
            return GetPercent(type, param);
        }
        void IBDActionObj.OnDestroy()
        {
            OnDestroy();
        }
        void IBDActionObj.OnAddBuffer(BDBaseBuffer buffer)
        {
            OnAddBuffer(buffer);
        }
        void IBDActionObj.OnRemoveBuffer(BDBaseBuffer buffer)
        {
            OnRemoveBuffer(buffer);
        }
        void IBDActionObj.InsertReadyPassiveGroup(List<TimingType> timingTypes, BDConditionParam param)
        {
            InsertReadyPassiveGroup(timingTypes, param);
        }
        PlayerSep1 IBDActionObj.Sep { get { return Sep; } }
        #endregion
    }
}
