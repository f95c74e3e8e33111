/*
 * Runs one monster on the battle field. The constructor sets full HP, skills, occupied columns and
 * default buffers and buildings. On each turn `SetAction` either returns null while the cooldown
 * runs, or fills `_readyActive` from a fixed order of skill sources. `UpdateCdTime` counts the
 * cooldown down, and `GetActives` exposes the chosen skills. The remaining members answer
 * `IBDActionObj` queries about targets, ranges and effects through the shared `BData` map, monster
 * and user state, or refuse the effect by returning false or an empty list.
 */
using System.Collections.Generic;
using Common.Settings;
using UniLinq;

namespace Battle.Data
{
    public class BDMonsterObj : BDModelObj, IBDActionObj
    {
        /// <summary>
        /// Copied from `BDModel.Attribute` once in the constructor; `Attribute` returns this copy,
        /// and `OnChangeAttribute` refuses changes, so it stays fixed.
        /// </summary>
        private PlayerAttribute _attribute;
        /// <summary>
        /// Skills picked by the last `SetAction` call; it is cleared and refilled each time the
        /// cooldown reaches zero.
        /// </summary>
        private List<BDActive> _readyActive = null;
        /// <summary>
        /// Extra cooldown from `BDMonster.PreparationTime`; the first `SetAction` adds it once and
        /// then sets it to zero.
        /// </summary>
        private int _exCdTime = 0;
        /// <summary>
        /// Counts `SetAction` turns that picked an action; `GetActiveMode` uses it to choose the
        /// cooldown and skill set for that turn.
        /// </summary>
        private int _activeCount = 0;
        /// <summary>
        /// Number of open-skill stages used so far; `IsHaveOpenSkill` compares it with
        /// `MaxOpenSkillNum`.
        /// </summary>
        private int _openSkillCount = 0;

        public BDMonsterObj(BDModel modelData) : base(modelData)
        {
            MaxHp = modelData.GetAbility(PlayerAbility.Hp);
            Hp = MaxHp;
            SetSkill(this);
            _attribute = BDModel.Attribute;
            _readyActive = new List<BDActive>();
            CurrentCD = 0;
            SkillName = string.Empty;
            _exCdTime = BDMonster.PreparationTime;
            _activeCount = 0;
            _openSkillCount = 0;
            // `InitialLocation` reads `BDMonster.Location` and `Size`, so `LocationRange` and
            // `CenterX` exist before any column or target query runs.
            InitialLocation();
            IsRemove = false;
            AddBufs = new List<BDBaseBuffer>();
            foreach (var data in BDModel.DefaultBuffers)
            {
                AddBufs.Add(BDBaseBuffer.Create(data.BufferId, this, data.LifeTime));
            }
            // Each pass overwrites `AddBuilding`, so after the loop it holds the object made from
            // the last entry; it stays null when the list is empty.
            foreach (var data in this.BDModel.DefaultBuildings)
            {
                AddBuilding = new BDBuildingObj(data.Id, data.MaxHp);
            }
        }
        #region Property
        public BDMonster BDMonster =>
            (BDMonster)BDModel;

        /// <summary>
        /// True while stages remain; for example, with `MaxOpenSkillNum` 2 it is true at counts 0
        /// and 1 and false from 2 on.
        /// </summary>
        public bool IsHaveOpenSkill =>
            _openSkillCount < BDMonster.MaxOpenSkillNum;

        public override bool IsCanAtk
        {
            get
            {
                // `UpdateCdTime` can push `CurrentCD` below zero, so the test is `<= 0` rather
                // than `== 0`.
                return CurrentCD <= 0;
            }
        }
        /// <summary>
        /// 佔領範圍
        /// </summary>
        public List<int> LocationRange
        {
            get;
            private set;
        }

        public int CenterX
        {
            get;
            private set;
        }

        /// <summary>
        /// 範圍內的技能
        /// </summary>
        public List<BDActive> GetActives()
        {
            return _readyActive;
        }

        public int CurrentCD
        {
            get;
            private set;
        }

        public string SkillName
        {
            get;
            private set;
        }

        public BDBuildingObj BuildingObj
        {
            get;
            private set;
        }

        /// <summary>
        /// The building is set only by `OnAddBuilding` and cleared by `RemoveBuilding`; while set,
        /// HP changes and `Kind` go to the building.
        /// </summary>
        public bool IsHaveBuilding => BuildingObj != null;

        public bool IsRemove
        {
            get;
            private set;
        }

        public List<BDBaseBuffer> AddBufs
        {
            get;
            set;
        }

        public BDBuildingObj AddBuilding
        {
            get;
            set;
        }

        #endregion

        public void RemoveBuilding()
        {
            BuildingObj = null;
        }

        /// <summary>
        /// Requires `Size` of at least 1, because the first and last entries of `LocationRange` are
        /// read.
        /// </summary>
        private void InitialLocation()
        {
            LocationRange = new List<int>();
            // Fills consecutive columns from `Location`; for example, `Location` 2 and `Size` 3
            // give [2, 3, 4].
            for (var i = BDMonster.Location; i < BDMonster.Location + BDMonster.Size; i++)
            {
                LocationRange.Add(i);
            }
            // With width W and columns [2, 3, 4]: leftTopX = -3W + W·1 = -2W, rightDownX = -3W +
            // W·3 = 0, so `CenterX` = -W.
            var leftTopX = -BattleConfig.UNIT_WIDTH * 3 + BattleConfig.UNIT_WIDTH * (LocationRange[0] - 1);
            var rightDownX = -BattleConfig.UNIT_WIDTH * 3 + BattleConfig.UNIT_WIDTH * (LocationRange[LocationRange.Count - 1] - 1);
            CenterX = ((leftTopX + rightDownX) / 2);
        }

        /// <summary>
        /// Applies every queued buffer through `OnAddBuffer`, then empties the queue, so each
        /// buffer is applied once. Returns true only if something was applied.
        /// </summary>
        public bool CheckAddBuffs()
        {
            var flag = false;
            if (AddBufs.Count > 0)
            {
                foreach (var buffer in AddBufs)
                {
                    OnAddBuffer(buffer);
                }
                flag = true;
            }
            AddBufs.Clear();
            return flag;
        }

        public override List<int> GetMyCol() =>
            LocationRange;

        /// <summary>
        /// Queues each passive skill of the held building as a ready passive. Does nothing when no
        /// building is held.
        /// </summary>
        public void UpdateBuildingState()
        {
            if (IsHaveBuilding)
            {
                foreach (BDBaseSkill baseSkill in BuildingObj.Actions)
                {
                    if (baseSkill.BaseType == ActionType.Passive)
                    {
                        AddReadyPassive((BDPassive)baseSkill);
                    }
                }
            }
        }

        /// <summary>
        /// 開技
        /// </summary>
        /// <returns></returns>
        public List<BDActive> GetOpenSkillActives()
        {
            SkillName = string.Empty;
            var result = new List<BDActive>();
            if (IsHaveOpenSkill)
            {
                // The counter goes up before the lookup, so the first call asks for stage 1. It
                // goes up even when no active in that stage passes `IsEnough`.
                _openSkillCount += 1;
                var skillDatas = BDMonster.GetOpenSData(_openSkillCount);
                foreach (var data in skillDatas)
                {
                    if (data.Type == ActionType.Active)
                    {
                        var active = BDActive.Create(data.Id, this);
                        if (active.IsEnough())
                        {
                            result.Add(active);
                        }
                    }
                }
                // The skill name is set only when at least one active qualified; otherwise it
                // stays empty.
                if (result.Count > 0)
                    SkillName = BDMonster.GetOpenSkillName(_openSkillCount);
            }
            return result;
        }

        public Json SetAction()
        {
            // While cooling down, the method changes nothing and returns null; callers use null to
            // mean no action this turn.
            if (CurrentCD <= 0)
            {
                SkillName = string.Empty;
                _readyActive.Clear();
                _activeCount += 1;
                var randAb = 0;
                var chooseInd = 0;
                // `GetActiveMode` writes through both refs: `randAb` becomes the next cooldown,
                // and `chooseInd` selects a defined skill set, where 0 means none.
                BDMonster.GetActiveMode(_activeCount, ref randAb, ref chooseInd);
                CurrentCD = randAb;
                if (_exCdTime > 0)
                {
                    // For example, `randAb` 2 with a `PreparationTime` of 3 gives a cooldown of 5
                    // on the first action; later turns use `randAb` alone.
                    CurrentCD += _exCdTime;
                    _exCdTime = 0;
                }
                if (chooseInd > 0 && _readyActive.Count == 0)
                {
                    var skillDatas = BDMonster.GetDefSData(chooseInd);
                    foreach (var data in skillDatas)
                    {
                        if (data.Type == ActionType.Active)
                        {
                            var active = BDActive.Create(data.Id, this);
                            if (active.IsEnough())
                            {
                                _readyActive.Add(active);
                            }
                        }
                    }
                    if (_readyActive.Count > 0)
                        SkillName = BDMonster.GetDefSkillName(chooseInd);
                }
                // Fallback order when the defined set gives nothing usable: building actives, then
                // base actions, then normal attacks. Each later source is tried only if all
                // earlier ones gave no skill that passes `IsEnough`.
                if (_readyActive.Count == 0)
                {
                    //find
                    if (IsHaveBuilding)
                    {
                        foreach (BDBaseSkill baseSkill in this.BuildingObj.Actions)
                        {
                            if (baseSkill.BaseType == ActionType.Active && ((BDActive)baseSkill).IsEnough())
                            {
                                _readyActive.Add((BDActive)baseSkill);
                            }
                        }
                    }
                    if (_readyActive.Count == 0)
                    {
                        foreach (BDBaseSkill baseSkill in _objBaseAction)
                        {
                            if (baseSkill.BaseType == ActionType.Active && ((BDActive)baseSkill).IsEnough())
                            {
                                _readyActive.Add((BDActive)baseSkill);
                            }
                        }
                    }
                    if (_readyActive.Count == 0)
                    {
                        foreach (var active in _objNormalAttack)
                        {
                            if (active.IsEnough())
                            {
                                _readyActive.Add(active);
                            }
                        }
                    }
                }
                // A monster must always be able to act, so an empty result after every source is
                // treated as an error.
                if (_readyActive.Count == 0)
                {
                    throw new System.NotSupportedException("敵人無法行動");
                }

                // The result is a one-element JSON array holding this monster's `OrderId`.
                var result = new Json();
                result.IsArray = true;
                result[0] = BDModel.OrderId;
                return result;
            }
            return null;
        }

        /// <summary>
        /// Lowers the cooldown by one with no lower bound and reports [OrderId, CurrentCD]; for
        /// example, CD 1 becomes 0, and the next `SetAction` acts.
        /// </summary>
        public Json UpdateCdTime()
        {
            this.CurrentCD -= 1;

            var result = new Json();
            result.IsArray = true;
            result[0] = this.BDModel.OrderId;
            result[1] = this.CurrentCD;
            return result;
        }

        /// <summary>
        /// 怪物行動目標
        /// </summary>
        public int GetMonsterActionTarget()
        {
            var heroList = BData.Map.GetAllHeroIndex();
            foreach (var index in heroList)
            {
                if (LocationRange.Contains(MapMethod.IndexToCol(index)))
                {
                    return index;
                }
            }
            if (heroList.Count > 0)
                return heroList[0];
            return -1;
        }

        public BDArray GetArray()
        {
            return null;
        }

        /// <summary>
        /// Averages the ability over hero and army blocks with integer division; values 10 and 15
        /// give 12. Returns 0 when there are no such blocks.
        /// </summary>
        public int GetEnemyAbilityAverage(PlayerAbility ability)
        {
            var index = 0;
            var blocks = FilterMethodV2.FilterKindTypeObj<BDMapBlock>(BData.Map.GetAllBlockObjs(), FilterKindType.HeroAndArmy);
            if (blocks.Count == 0)
            {
                return index;
            }
            foreach (var block in blocks)
            {
                index += block.GetMapObj<BDMapPlayerObj>().BDPlayerObj.GetAbility(ability, null);
            }
            return index / blocks.Count;
        }

        #region 參數接口

        public BattleTargetType ObjType
        {
            get
            {
                return BattleTargetType.Monster;
            }
        }

        public int ObjIndex
        {
            get
            {
                return BDModel.OrderId;
            }
        }

        public string ObjName
        {
            get
            {
                return BDModel.Name;
            }
        }

        /// <summary>
        /// False when no building is held; true only once a held building's HP is zero or below.
        /// </summary>
        public bool IsBuildingDead
        {
            get
            {
                return IsHaveBuilding && BuildingObj.Hp <= 0;
            }
        }

        public int Gas
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public int MaxGas
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public int CenterRow
        {
            get
            {
                return 1;
            }
        }

        public int CenterCol
        {
            // Uses the leftmost occupied column; `CenterRow` is fixed at 1.
            get
            {
                return LocationRange[0];
            }
        }

        public override PlayerAttribute Attribute
        {
            get
            {
                return _attribute;
            }
        }

        public override PlayerKind Kind
        {
            get
            {
                // While a building is held, the monster counts as a building, so filters by kind
                // treat it as one.
                if (this.IsHaveBuilding)
                {
                    return PlayerKind.BUILDING;
                }
                return base.Kind;
            }
        }

        /// <summary>
        /// With B 0 the range is the single column A; otherwise it is A..B inclusive. With columns
        /// [2, 3, 4], (4, 6) is true and (5, 6) is false.
        /// </summary>
        public bool IsInColRangeAnyway(int A, int B)
        {
            if (B == 0)
            {
                return LocationRange.Contains(A);
            }
            for (var i = A; i <= B; i++)
            {
                if (LocationRange.Contains(i))
                {
                    return true;
                }
            }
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
            var monsters = BData.Monster.GetAllMonstersAndSort();
            foreach (var monsterObj in monsters)
            {
                if (monsterObj.Hp < monsterObj.MaxHp)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A selects the comparison. B is turned into a rate by `ExPercentToRate`, multiplied by
        /// `MaxHp` and rounded up by `ExCeiling`, and then compared with the current `Hp`.
        /// </summary>
        public bool IsHpCompareMaxHp(int A, int B)
        {
            return MathMethod.IsEquation(Hp, (EquationType)A, (MaxHp * B.ExPercentToRate()).ExCeiling());
        }

        /// <summary>
        /// Counts blocks in the span from the first to the last occupied column and rows 1 to
        /// `MAP_HEIGHT_UNIT_NUM`, filtered by attribute A, sep B and kind C. The count is then
        /// compared with E using equation D.
        /// </summary>
        public bool IsUnitAmountAhead(int A, int B, int C, int D, int E)
        {
            var num = LocationRange.Count - 1;
            var list = FilterMethodV2.FilterObjs(BData.Map.GetColBlockObjs<BDMapBlock>(CenterCol, LocationRange[num], 1, BattleConfig.MAP_HEIGHT_UNIT_NUM).ToList(), (FilterAttributeType)A, (FilterSepType)B, (FilterKindType)C);
            return MathMethod.IsEquation(list.Count(), (EquationType)D, E);
        }

        /// <summary>
        /// Same block span as `IsUnitAmountAhead`, but keeps blocks whose floor id is A and
        /// compares the count with C using equation B.
        /// </summary>
        public bool IsFloorAmountAhead(int A, int B, int C)
        {
            var num = LocationRange.Count - 1;
            var list = BData.Map.GetColBlockObjs<BDMapBlock>(CenterCol, LocationRange[num], 1, BattleConfig.MAP_HEIGHT_UNIT_NUM).Where(delegate (BDMapBlock x)
            {
                var result = false;
                if (x.IsFloorID(A))
                {
                    result = true;
                }
                return result;
            }).ToList();
            return MathMethod.IsEquation(list.Count(), (EquationType)B, C);
        }
        #endregion

        #region 對目標
        /// <summary>
        /// 是否為前排
        /// </summary>
        public bool IsTargetAheadOfMe(IBDActionObj Target)
        {
            // True only for map blocks or monsters whose `CenterCol` lies in this monster's
            // columns.
            return (Target.ExIsFrom(typeof(BDMapBlock)) || Target.ExIsFrom(typeof(BDMonsterObj))) && this.LocationRange.Contains(Target.CenterCol);
        }
        #endregion

        /// <summary>
        /// 預設攻擊目標 - 優先攻擊我方前排的英雄
        /// </summary>
        public IBDActionObj GetTarget_Default()
        {
            // Prefers the hero block chosen by `GetMonsterActionTarget`. If there is no hero
            // index, or no player object sits on that block, the user object is attacked.
            var monsterActTarget = GetMonsterActionTarget();
            if (monsterActTarget >= 0)
            {
                var mapTarget = BData.Map.GetMapObj<BDMapPlayerObj>(monsterActTarget);
                if (mapTarget != null)
                {
                    return BData.Map.GetBlockObj(monsterActTarget);
                }
            }
            return BData.User.UserObj;
        }

        /// <summary>
        /// 我方前排的敵軍
        /// </summary>
        public List<IBDActionObj> GetTarget_AheadEnemy()
        {
            // Each block is cast to `BDMapBlock`, so `GetAllBlockObjs` must return map blocks
            // here.
            return BData.Map.GetAllBlockObjs<IBDActionObj>().Where(x => this.LocationRange.Contains(x.CenterCol) && ((BDMapBlock)x).GetMapObj(typeof(BDMapPlayerObj)) != null).ToList();
        }

        /// <summary>
        /// 我方前排的空閒格子
        /// </summary>
        public List<IBDActionObj> GetTarget_AheadEmptyBlock()
        {
            return BData.Map.GetAllBlockObjs<IBDActionObj>().Where(x => this.LocationRange.Contains(x.CenterCol) && x.IsEmpty).ToList();
        }

        /// <summary>
        /// 我方前排的所有格子
        /// </summary>
        public List<IBDActionObj> GetTarget_AheadMapBlock()
        {
            return BData.Map.GetAllBlockObjs<IBDActionObj>().Where(x => this.LocationRange.Contains(x.CenterCol)).ToList();
        }

        /// <summary>
        /// 被攻擊者的單位上方num個單位
        /// </summary>
        public List<IBDActionObj> GetTargetRange_Up(int num)
        {
            return new List<IBDActionObj>();
        }

        /// <summary>
        /// 被攻擊者的單位下方num個單位
        /// </summary>
        public List<IBDActionObj> GetTargetRange_Down(int num)
        {
            return new List<IBDActionObj>();
        }

        /// <summary>
        /// 被攻擊者的單位左方num個單位
        /// </summary>
        public List<IBDActionObj> GetTargetRange_Left(int num)
        {
            var monsters = BData.Monster.GetAllMonstersAndSort();
            var result = new List<IBDActionObj>();
            var count = monsters.Count;
            for (int i = this.BDModel.OrderId - num >= 0 ? this.BDModel.OrderId - num : 0; i < count; i++)
            {
                if (result.Count >= num || monsters[i].BDModel.OrderId == this.BDModel.OrderId)
                {
                    break;
                }
                result.Add(monsters[i]);
            }
            return result;
        }

        /// <summary>
        /// 被攻擊者的單位右方num個單位
        /// </summary>
        public List<IBDActionObj> GetTargetRange_Right(int num)
        {
            var monsters = BData.Monster.GetAllMonstersAndSort();
            var result = new List<IBDActionObj>();
            for (int i = this.BDModel.OrderId + num <= monsters.Count - 1 ? this.BDModel.OrderId + num : monsters.Count - 1; i >= 0; i--)
            {
                if (result.Count >= num || monsters[i].BDModel.OrderId == this.BDModel.OrderId)
                {
                    break;
                }
                result.Add(monsters[i]);
            }
            return result;
        }

        /// <summary>
        /// 被攻擊者的單位自己+上下方 各 num個單位
        /// </summary>
        public List<IBDActionObj> GetTargetRange_UpDown(int num)
        {
            return new List<IBDActionObj>();
        }

        /// <summary>
        /// 被攻擊者的單位自己+左右方 各 num個單位
        /// </summary>
        public List<IBDActionObj> GetTargetRange_LeftRight(int num)
        {
            var monsters = BData.Monster.GetAllMonstersAndSort();
            var result = new List<IBDActionObj>();
            var end = this.BDModel.OrderId + num <= monsters.Count - 1 ? this.BDModel.OrderId + num : monsters.Count - 1;
            var begin = this.BDModel.OrderId - num >= 0 ? this.BDModel.OrderId - num : 0;
            for (; begin <= end; begin++)
            {
                if (monsters[begin].BDModel.OrderId == this.BDModel.OrderId)
                {
                    continue;
                }
                if (result.Count >= num * 2)
                {
                    break;
                }
                result.Add(monsters[begin]);
            }
            return result;
        }

        /// <summary>
        /// 被攻擊者所在的格子8 方向相鄰的num格
        /// </summary>
        public List<IBDActionObj> GetTargetRange_Around(int num)
        {
            // Monsters are handled only as a line of neighbours, so the 8-direction range reuses
            // the left-right selection.
            return GetTargetRange_LeftRight(num);
        }

        /// <summary>
        /// 被攻擊者所在的格子4 方向相鄰的num格
        /// </summary>
        public List<IBDActionObj> GetTargetRange_Cross(int num)
        {
            // The 4-direction range also reuses the left-right selection.
            return GetTargetRange_LeftRight(num);
        }

        /// <summary>
        /// 被攻擊者所在的X 方向的格子
        /// </summary>
        public List<IBDActionObj> GetTargetRange_X(int num)
        {
            return new List<IBDActionObj>();
        }

        /// <summary>
        /// 被攻擊者所在的X 方向或正上下的方向的格子
        /// </summary>
        public List<IBDActionObj> GetTargetRange_XUp(int num)
        {
            return new List<IBDActionObj>();
        }

        /// <summary>
        /// 被攻擊者所在的X 方向或正上下的方向的格子
        /// </summary>
        public List<IBDActionObj> GetTargetRange_XDown(int num)
        {
            return new List<IBDActionObj>();
        }

        public List<IBDActionObj> GetTargetRange_InArray()
        {
            return new List<IBDActionObj>();
        }

        public bool IsEmpty =>
            false;

        public bool IsOnlyAttributeObj =>
            false;

        public bool IsFloorID(int A)
        {
            return false;
        }

        /// <summary>
        /// Routes the change to the held building's HP when there is one, otherwise to the
        /// monster's own HP, with no clamping here. It always reports success.
        /// </summary>
        public bool OnAddHp(int num)
        {
            if (this.IsHaveBuilding)
            {
                BuildingObj.Hp += num;
            }
            else
            {
                Hp += num;
            }
            return true;
        }

        public bool OnAddGas(int num)
        {
            return false;
        }

        /// <summary>
        /// A change is applied only if the result stays above zero. For example, CD 2 with num -2
        /// would give 0, so it is refused and returns false, and the cooldown is left as is.
        /// </summary>
        public bool OnAddCD(int num)
        {
            if (this.CurrentCD + num > 0)
            {
                this.CurrentCD += num;
                return true;
            }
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

        /// <summary>
        /// Accepts a building only when none is held, and binds its skills to this monster through
        /// `SetSkill`.
        /// </summary>
        public bool OnAddBuilding(BDBuildingObj obj)
        {
            if (!this.IsHaveBuilding)
            {
                BuildingObj = obj;
                obj.SetSkill(this);
                return true;
            }
            return false;
        }

        public bool OnRemove()
        {
            IsRemove = true;
            return IsRemove;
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
        /// 戰鬥時 - 最終防禦力
        /// </summary>
        public int GetBattleDef(BDConditionParam param = null)
        {
            return GetAbility(PlayerAbility.Def, param);
        }

        /// <summary>
        /// 取得額外傷害
        /// </summary>
        public int GetExHurtRate(BDConditionParam param = null)
        {
            // Adds a monster extra-hurt percent from the battle settings, chosen by the current
            // `BData.ExHurtStep`, to the `AddFinalPower` percent.
            var percent = GetPercent(PlayerAbilityRate.AddFinalPower, param);
            percent += PBSettingsV3.BattleValue.GetMonsterExHurt(BData.ExHurtStep);
            return percent;
        }

        public RelationType GetAttributeRelation(PlayerAttribute selfAttribute, PlayerAttribute targetAttribute)
        {
            return RelationMethod.Attribute(selfAttribute, targetAttribute);
        }

        public float GetComboAddRate()
        {
            return 0;
        }

        /// <summary>
        /// These explicit `IBDActionObj` members forward to the `BDModelObj` implementations.
        /// </summary>
        int IBDActionObj.GetAbility(PlayerAbility ability, BDConditionParam param) =>
            GetAbility(ability, param);

        int IBDActionObj.GetPercent(PlayerAbilityRate type, BDConditionParam param) =>
            GetPercent(type, param);

        void IBDActionObj.OnDestroy() =>
            OnDestroy();

        void IBDActionObj.OnAddBuffer(BDBaseBuffer buffer) =>
            OnAddBuffer(buffer);

        void IBDActionObj.OnRemoveBuffer(BDBaseBuffer buffer) =>
            OnRemoveBuffer(buffer);

        void IBDActionObj.InsertReadyPassiveGroup(List<TimingType> timingTypes, BDConditionParam param) =>
            InsertReadyPassiveGroup(timingTypes, param);

        PlayerSep1 IBDActionObj.Sep =>
            Sep;
    }
}
