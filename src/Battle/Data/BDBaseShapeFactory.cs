/*
 * Represents a slot on the battle board that produces puzzle shapes and holds at most one shape at
 * a time. Subclasses supply the box type and override CreateShape to fill the slot, while
 * SetShape, ClearShape and OnReset manage the shape it holds. The slot implements the full
 * action-object interface so it can be passed wherever a battle action object is expected. Nearly
 * every member returns a neutral value: zero, false, null, Nil or an empty list. Only IsEmpty and
 * the reset and attribute-change operations depend on the held shape.
 */
using System;
using System.Collections.Generic;
//============================================================================
namespace Battle.Data
{
    /// <summary>
    /// 拼圖生產區
    /// </summary>
    abstract public class BDBaseShapeFactory : IBDActionObj
    {
        /// <summary>
        /// A new slot starts empty, and nothing is created until CreateShape or SetShape is called.
        /// </summary>
        public BDBaseShapeFactory(int index)
        {
            this.Index = index;
            this.Shape = null;
        }
        // ============================================================================
        public BDBaseShape Shape { get; protected set; }
        // ============================================================================
        protected BattleDataV2 BData { get { return BattleDataV2.Instance; } }
        // ============================================================================
        public int Index { get; private set; }
        /// <summary>
        /// Reading Type on a subclass that does not override it throws NotSupportedException.
        /// </summary>
        virtual public BattleBoxType Type { get { throw new System.NotSupportedException("BattleBoxType 必須被 override"); } }
        // ============================================================================
        virtual public bool CreateShape() { return false; }
        // ============================================================================
        public bool SetShape(BDBaseShape shape)
        {
            // Refuses to overwrite a shape. When one is already held, the argument is ignored and
            // false is returned, so callers must call ClearShape first.
            if (IsEmpty)
            {
                this.Shape = shape;
                return true;
            }

            return false;
        }
        /// <summary>
        /// Hands the removed shape back to the caller, or returns null when the slot was already
        /// empty.
        /// </summary>
        public BDBaseShape ClearShape()
        {
            BDBaseShape result = this.Shape;
            this.Shape = null;
            return result;
        }
        // ============================================================================
        #region IBDActionObj Member
        public BattleTargetType ObjType { get { return BattleTargetType.ShapeFactory; } }
        /// <summary>
        /// The slot's board index doubles as its object index, and the name embeds it. For example,
        /// index 2 gives a label ending in [2].
        /// </summary>
        public int ObjIndex { get { return this.Index; } }
        public string ObjName { get { return "拼圖生產區 [" + this.ObjIndex + "]"; } }

        /// <summary>
        /// The ability, percent and array queries report nothing for a slot, returning 0 or null.
        /// </summary>
        public int GetAbility(PlayerAbility ability, BDConditionParam param = null) { return 0; }
        public int GetPercent(PlayerAbilityRate type, BDConditionParam param = null) { return 0; }

        public BDArray GetArray() { return null; }

        public int GetEnemyAbilityAverage(PlayerAbility ability) { return 0; }
        #endregion
        #region IBDMapObj Member
        public PlayerAttribute Attribute { get { return PlayerAttribute.Nil; } }
        public PlayerSep1 Sep { get { return PlayerSep1.Nil; } }
        public PlayerKind Kind { get { return PlayerKind.Nil; } }
        /// <summary>
        /// A slot is empty exactly when it holds no shape. SetShape and OnChangeAttribute both
        /// branch on this.
        /// </summary>
        public bool IsEmpty { get { return this.Shape == null; } }
        public bool IsOnlyAttributeObj { get { return false; } }

        public bool IsFloorID(int A) { return false; }
        #endregion
        #region IBDOperateObj Member
        public bool OnAddHp(int num) { return false; }
        public bool OnAddGas(int num) { return false; }
        public bool OnAddCD(int num) { return false; }
        /// <summary>
        /// Recolours every attribute-bearing block of the held shape. It returns false only when
        /// the slot is empty.
        /// </summary>
        public bool OnChangeAttribute(PlayerAttribute attribute)
        {
            if (IsEmpty == false)
            {
                this.Shape.ChangeAttribute(attribute);
                return true;
            }

            return false;
        }
        public bool OnAddFloor(BDMapFloorObj obj) { return false; }
        public bool OnAddBuilding(BDBuildingObj obj) { return false; }
        public bool OnRemove() { return false; }
        /// <summary>
        /// Discards the held shape and asks the subclass for a new one. It returns true whatever
        /// CreateShape reports, and the base CreateShape makes nothing, which leaves the slot
        /// empty.
        /// </summary>
        public bool OnReset() 
        {
            // ClearShape has to run first because SetShape accepts a shape only into an empty
            // slot.
            ClearShape();
            CreateShape();
            return true;
        }
        public bool OnCall(BDModel model, PlayerAttribute attribute) { return false; }
        public bool OnExchange() { return false; }
        public bool OnMoveMap(DirectionType direction, int shiftNum, List<int> addFloorIndexs) { return false; }
        #endregion
        #region IBDReaction Member
        /// <summary>
        /// Battle reactions such as destruction and buffers have no effect on a slot.
        /// </summary>
        public void OnDestroy() { }
        public void OnAddBuffer(BDBaseBuffer buffer) { }
        public void OnRemoveBuffer(BDBaseBuffer buffer) { }
        public int GetBattleDef(BDConditionParam param = null) { return 0; }
        public int GetExHurtRate(BDConditionParam param = null) { return 0; }
        public RelationType GetAttributeRelation(PlayerAttribute selfAttribute, PlayerAttribute targetAttribute) { return RelationType.Normal; }
        public float GetComboAddRate() { return 0; }
        public void InsertReadyPassiveGroup(List<TimingType> timingTypes, BDConditionParam param = null) { }
        #endregion
        #region IBDPlayer Member
        /// <summary>
        /// A slot never dies and reports zero for all stats. The setters discard any value assigned
        /// to them.
        /// </summary>
        public bool IsDead { get { return false; } }
        public bool IsBuildingDead { get { return false; } }

        public int Hp { get { return 0; } set { } }
        public int MaxHp { get { return 0; } set { } }
        public int Gas { get { return 0; } set { } }
        public int MaxGas { get { return 0; } set { } }
        public int CenterRow { get { return 0; } }
        public int CenterCol { get { return 0; } }
        #endregion
        #region IBDActionObj-Condition Member
        /// <summary>
        /// Every position condition is false for a slot, so condition checks that target it never
        /// pass.
        /// </summary>
        public bool IsInColRangeAnyway(int A, int B) { return false; }
        public bool IsInRowRange(int A, int B) { return false; }
        public bool IsInColRange(int A, int B) { return false; }
        public bool IsMonsterAheadOfMe(int A, int B, int C, int D, int E) { return false; }
        public bool IsAlliesHpNotMax() { return false; }
        public bool IsHpCompareMaxHp(int A, int B) { return false; }
        public bool IsUnitAmountAhead(int A, int B, int C, int D, int E) { return false; }
        public bool IsFloorAmountAhead(int A, int B, int C) { return false; }
        public bool IsTargetAheadOfMe(IBDActionObj Target) { return false; }
        #endregion
        #region IBDActionObj-Target Member
        /// <summary>
        /// Target queries find nothing: null for the default target and a fresh empty list
        /// otherwise, so callers can iterate without a null check.
        /// </summary>
        public IBDActionObj GetTarget_Default() { return null; }
        public List<IBDActionObj> GetTarget_AheadEnemy() { return new List<IBDActionObj>(); }
        public List<IBDActionObj> GetTarget_AheadEmptyBlock() { return new List<IBDActionObj>(); }
        public List<IBDActionObj> GetTarget_AheadMapBlock() { return new List<IBDActionObj>(); }
        public List<IBDActionObj> GetTargetRange_Up(int num) { return new List<IBDActionObj>(); }
        public List<IBDActionObj> GetTargetRange_Down(int num) { return new List<IBDActionObj>(); }
        public List<IBDActionObj> GetTargetRange_Left(int num) { return new List<IBDActionObj>(); }
        public List<IBDActionObj> GetTargetRange_Right(int num) { return new List<IBDActionObj>(); }
        public List<IBDActionObj> GetTargetRange_UpDown(int num) { return new List<IBDActionObj>(); }
        public List<IBDActionObj> GetTargetRange_LeftRight(int num) { return new List<IBDActionObj>(); }
        public List<IBDActionObj> GetTargetRange_Around(int num) { return new List<IBDActionObj>(); }
        public List<IBDActionObj> GetTargetRange_Cross(int num) { return new List<IBDActionObj>(); }
        public List<IBDActionObj> GetTargetRange_X(int num) { return new List<IBDActionObj>(); }
        public List<IBDActionObj> GetTargetRange_XUp(int num) { return new List<IBDActionObj>(); }
        public List<IBDActionObj> GetTargetRange_XDown(int num) { return new List<IBDActionObj>(); }
        public List<IBDActionObj> GetTargetRange_InArray() { return new List<IBDActionObj>(); }
        #endregion
    }
}
