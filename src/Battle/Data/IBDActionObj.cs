/*
 * Declares what the battle logic needs from anything a skill can act on. This covers its identity
 * as a target type and index, its stats and attribute, and state changes such as adding HP, gas or
 * cooldown. It also covers board and position checks, and target searches. The searches return the
 * same interface, so one skill step can gather targets and then call the On* methods on each
 * without knowing the concrete type.
 */
using System.Collections.Generic;

namespace Battle.Data
{
    /// <summary>
    /// 戰鬥中可被技能作用的物件 (本體、地圖塊、怪物、拼圖生產區、拼圖格子)
    /// </summary>
    public interface IBDActionObj
    {
        BattleTargetType ObjType { get; }
        int ObjIndex { get; }
        string ObjName { get; }
        /// <summary>
        /// The stat queries take an optional BDConditionParam that defaults to null, so callers may
        /// leave it out.
        /// </summary>
        int GetAbility(PlayerAbility ability, BDConditionParam param = null);
        int GetPercent(PlayerAbilityRate type, BDConditionParam param = null);
        BDArray GetArray();
        int GetEnemyAbilityAverage(PlayerAbility ability);

        PlayerAttribute Attribute { get; }
        PlayerSep1 Sep { get; }
        PlayerKind Kind { get; }
        bool IsEmpty { get; }
        bool IsOnlyAttributeObj { get; }
        bool IsFloorID(int A);

        /// <summary>
        /// Each of these On* changes returns a bool outcome, unlike OnDestroy and the buffer calls
        /// below, which return nothing.
        /// </summary>
        bool OnAddHp(int num);
        bool OnAddGas(int num);
        bool OnAddCD(int num);
        bool OnChangeAttribute(PlayerAttribute attribute);
        bool OnAddFloor(BDMapFloorObj obj);
        bool OnAddBuilding(BDBuildingObj obj);
        bool OnRemove();
        bool OnReset();
        bool OnCall(BDModel model, PlayerAttribute attribute);
        bool OnExchange();
        bool OnMoveMap(DirectionType direction, int shiftNum, List<int> addFloorIndexs);

        void OnDestroy();
        void OnAddBuffer(BDBaseBuffer buffer);
        void OnRemoveBuffer(BDBaseBuffer buffer);
        int GetBattleDef(BDConditionParam param = null);
        int GetExHurtRate(BDConditionParam param = null);
        RelationType GetAttributeRelation(PlayerAttribute selfAttribute, PlayerAttribute targetAttribute);
        float GetComboAddRate();
        void InsertReadyPassiveGroup(List<TimingType> timingTypes, BDConditionParam param = null);

        /// <summary>
        /// Hp, MaxHp, Gas and MaxGas have public setters, so any holder of the interface can write
        /// them directly as well as through OnAddHp and OnAddGas.
        /// </summary>
        bool IsDead { get; }
        bool IsBuildingDead { get; }
        int Hp { get; set; }
        int MaxHp { get; set; }
        int Gas { get; set; }
        int MaxGas { get; set; }
        int CenterRow { get; }
        int CenterCol { get; }

        bool IsInColRangeAnyway(int A, int B);
        bool IsInRowRange(int A, int B);
        bool IsInColRange(int A, int B);
        bool IsMonsterAheadOfMe(int A, int B, int C, int D, int E);
        bool IsAlliesHpNotMax();
        bool IsHpCompareMaxHp(int A, int B);
        bool IsUnitAmountAhead(int A, int B, int C, int D, int E);
        bool IsFloorAmountAhead(int A, int B, int C);
        bool IsTargetAheadOfMe(IBDActionObj target);

        /// <summary>
        /// GetTarget_Default returns a single object, while every other search returns a list; the
        /// range searches take a count num.
        /// </summary>
        IBDActionObj GetTarget_Default();
        List<IBDActionObj> GetTarget_AheadEnemy();
        List<IBDActionObj> GetTarget_AheadEmptyBlock();
        List<IBDActionObj> GetTarget_AheadMapBlock();
        List<IBDActionObj> GetTargetRange_Up(int num);
        List<IBDActionObj> GetTargetRange_Down(int num);
        List<IBDActionObj> GetTargetRange_Left(int num);
        List<IBDActionObj> GetTargetRange_Right(int num);
        List<IBDActionObj> GetTargetRange_UpDown(int num);
        List<IBDActionObj> GetTargetRange_LeftRight(int num);
        List<IBDActionObj> GetTargetRange_Around(int num);
        List<IBDActionObj> GetTargetRange_Cross(int num);
        List<IBDActionObj> GetTargetRange_X(int num);
        List<IBDActionObj> GetTargetRange_XUp(int num);
        List<IBDActionObj> GetTargetRange_XDown(int num);
        List<IBDActionObj> GetTargetRange_InArray();
    }
}
