/*
 * Represents one cell of a shape on the battle board so that effects can treat it as a target like
 * any other action object. Its attribute, sep and kind are read from the map objects the
 * underlying block currently holds, and an attribute change is passed on to the held attribute
 * object. Most other action-object members are inert: checks return false, numbers return 0, and
 * target queries return empty lists, so effects that hit a shape cell change nothing else.
 */
using System.Collections.Generic;

namespace Battle.Data
{
    public abstract class BDShapeBlock : BDBlock, IBDActionObj
    {
        public BDShapeBlock(int factoryIndex, int index)
        {
            FactoryIndex = factoryIndex;
            Index = index;
        }
        /// <summary>
        /// Derived classes must override this; the base getter throws NotSupportedException on
        /// every read.
        /// </summary>
        public virtual ShapeKind ShapeKind { get { throw new System.NotSupportedException("拼圖種類必須被override"); } }
        public int FactoryIndex { get; private set; }
        public int Index { get; private set; }

        public override string ToString()
        {
            // Shows only the first character of the Kind name; when no player object is held, Kind
            // falls back to PlayerKind.Nil.
            return string.Format("[種類: {0}, 內容: {1}]", Kind.ToString().Substring(0, 1), base.ToString());
        }

        #region bdObj
        public BattleTargetType ObjType { get { return BattleTargetType.ShapeBlock; } }

        /// <summary>
        /// Combines both indexes into one number, e.g. factory 2, cell 5 gives 205; the values stay
        /// distinct only while Index is below 100.
        /// </summary>
        public int ObjIndex { get { return (FactoryIndex * 100) + Index; } }

        public string ObjName { get { return "拼圖格子 [" + ObjIndex + "]"; } }
        #endregion

        /// <summary>
        /// Ability and percent queries always give 0, so a cell adds nothing to formulas based on
        /// stats.
        /// </summary>
        public int GetAbility(PlayerAbility ability, BDConditionParam param = null) { return 0; }
        public int GetPercent(PlayerAbilityRate type, BDConditionParam param = null) { return 0; }

        public BDArray GetArray() { return null; }
        public int GetEnemyAbilityAverage(PlayerAbility ability) { return 0; }
        public PlayerAttribute Attribute
        {
            get
            {
                // Only a held attribute map object supplies an attribute; without one the cell
                // reports Nil.
                var mapObj = GetMapObj<BDMapAttributeObj>();

                if (mapObj != null)
                    return mapObj.Attribute;

                return PlayerAttribute.Nil;
            }
        }
        public PlayerSep1 Sep
        {
            get
            {
                // Sep and Kind both come from the model of a held player map object, and fall back
                // to Nil when the cell holds none.
                var mapObj = GetMapObj<BDMapPlayerObj>();

                if (mapObj != null)
                    return mapObj.BDPlayerObj.BDModel.Sep;

                return PlayerSep1.Nil;
            }
        }
        public PlayerKind Kind
        {
            get
            {
                var mapObj = GetMapObj<BDMapPlayerObj>();

                if (mapObj != null)
                    return mapObj.BDPlayerObj.BDModel.Kind;

                return PlayerKind.Nil;
            }
        }
        /// <summary>
        /// _objs is the map-object collection kept by the base block; a cell counts as empty once
        /// it holds no objects.
        /// </summary>
        public bool IsEmpty { get { return _objs.Count == 0; } }
        public bool IsOnlyAttributeObj { get { return false; } }

        #region IBDActionObj
        /// <summary>
        /// The action hooks below refuse every change with false, except OnChangeAttribute, so
        /// callers can tell that the cell ignored the effect.
        /// </summary>
        public bool IsFloorID(int A)
        {
            return false;
        }

        public bool OnAddHp(int num)
        {
            return false;
        }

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
            // The change is passed to the held attribute object; true tells the caller the effect
            // took hold, and false means the cell had no attribute object to change.
            var mapObj = GetMapObj<BDMapAttributeObj>();

            if (mapObj != null)
            {
                mapObj.ChangeAttribute(attribute);
                return true;
            }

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
            return false;
        }

        /// <summary>
        /// Destruction and buffer events have no effect on a cell.
        /// </summary>
        public void OnDestroy()
        {
        }

        public void OnAddBuffer(BDBaseBuffer buffer)
        {
        }

        public void OnRemoveBuffer(BDBaseBuffer buffer)
        {
        }

        /// <summary>
        /// Defence, extra hurt rate and combo rate are all 0, and every attribute pairing is
        /// Normal, so a cell neither resists nor amplifies an effect.
        /// </summary>
        public int GetBattleDef(BDConditionParam param = null)
        {
            return 0;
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

        public void InsertReadyPassiveGroup(List<TimingType> timingTypes, BDConditionParam param = null)
        {
        }

        public bool IsDead { get { return false; } }
        public bool IsBuildingDead { get { return false; } }

        /// <summary>
        /// Assignments to these stats are discarded, so a cell always reads 0 Hp and Gas even after
        /// damage or healing is applied.
        /// </summary>
        public int Hp { get { return 0; } set { } }
        public int MaxHp { get { return 0; } set { } }
        public int Gas { get { return 0; } set { } }
        public int MaxGas { get { return 0; } set { } }

        public int CenterRow { get { return 0; } }

        public int CenterCol { get { return 0; } }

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
            return false;
        }

        public bool IsHpCompareMaxHp(int A, int B)
        {
            return false;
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
        /// A cell has no default target; callers get null here but empty lists from the list
        /// queries below.
        /// </summary>
        public IBDActionObj GetTarget_Default()
        {
            return null;
        }

        /// <summary>
        /// Each query returns a new empty list, so callers can iterate over or add to the result
        /// without a null check and without touching shared state.
        /// </summary>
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
    }
}
