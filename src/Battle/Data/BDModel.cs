/*
 * Abstract base for battle data models. It holds base Hp/Atk/Def values and a table of ability
 * rates, and GetAbility combines the two. It implements IBDActionObj mostly with neutral stubs
 * that return false, 0, null or empty lists, so a data model can stand where an action object is
 * expected. Name, Kind, Sep and Attribute throw NotSupportedException unless a subclass overrides
 * them. The only requests that change state are OnAddBuffer and OnAddBuilding, which collect
 * objects into DefaultBuffers and DefaultBuildings; subclasses may override the virtual gas and HP
 * members.
 */
using System.Collections.Generic;
using TablesV3 = Common.Settings.TablesV3;
using Common.Settings;

namespace Battle.Data {
	public abstract class BDModel : IBDActionObj {

        /// <summary>
        /// Only the Hp, Atk and Def keys are present, so GetBaseAbility throws for any other
        /// ability.
        /// </summary>
        protected Dictionary<PlayerAbility, int> _dicAbility = new Dictionary<PlayerAbility, int>();
        /// <summary>
        /// Seeded with every PlayerAbilityRate value, so AddPercent and GetPercent throw only for
        /// values outside the enum.
        /// </summary>
        protected Dictionary<PlayerAbilityRate, int> _dicAbilityRate = new Dictionary<PlayerAbilityRate, int>();

        public BattleDataV2 BData {
            get {
                return BattleDataV2.Instance;
            }
        }

        public int OrderId { get; private set; }

        public int TableId { get; private set; }

        public BDModel(int order, int id) {
            this.OrderId = order;
            this.TableId = id;

            // All three base values start at 0; derived constructors overwrite them.
            _dicAbility.Add(PlayerAbility.Hp, 0);
            _dicAbility.Add(PlayerAbility.Atk, 0);
            _dicAbility.Add(PlayerAbility.Def, 0);

            TablesV3.BattleValueTable battleValue = PBSettingsV3.BattleValue;

            foreach (PlayerAbilityRate type in System.Enum.GetValues(typeof(PlayerAbilityRate))) {
                _dicAbilityRate.Add(type, battleValue.GetInitAbilityRate(type));
            }

        }

        /// <summary>
        /// Rates accumulate additively. For example, an initial rate of 10 followed by
        /// AddPercent(type, 5) gives 15.
        /// </summary>
        public void AddPercent(PlayerAbilityRate type, int percent) {
            if (_dicAbilityRate.ContainsKey(type)) {
                this._dicAbilityRate[type] += percent;
            } else {
                throw new System.NotSupportedException("未知的加成倍率: " + type);
            }
        }


        /// <summary>
        /// Scans outside buff entries and acts only on those of type AwakeBufferType.Battle32,
        /// whose Arg array holds a buff id and a number. The buff applies only when its target
        /// matches this model: Self for heroes and Army for armies. It calls the virtual Kind, Sep,
        /// Attribute and Racial members, so the subclass must already be able to answer them. A
        /// null buf is skipped.
        /// </summary>
        protected void CheckOutsideBuff(Json buf) {
            if (buf != null) {
                foreach (KeyValuePair<string, Json> kp in buf) {
                    if ((int)kp.Value[(int)BufferListIndex.BufferType] == (int)AwakeBufferType.Battle32) {
                        int foothold_general_id = (int)kp.Value[(int)BufferListIndex.Arg][0];
                        int foothold_general_number = (int)kp.Value[(int)BufferListIndex.Arg][1];

                        TablesV3.FootholdGeneralTable.BuffTable.Row buff = PBSettingsV3.FootholdGeneral.Buff[foothold_general_id];

                        if ((buff.BuffType == ((int)AwakeBufferTarget.Self) && this.Kind == PlayerKind.HERO) ||
                            (buff.BuffType == ((int)AwakeBufferTarget.Army) && this.Kind == PlayerKind.ARMY)) {

                            // Each GetUnit call receives the current value, so stacked entries
                            // build on earlier ones. For example, if a first entry lifts Hp from
                            // 1000 to 1100, the next entry is computed from 1100.
                            _dicAbility[PlayerAbility.Hp] += (buff.GetUnit(PlayerAbility.Hp, this.Sep, this.Attribute, this.Racial, foothold_general_number, _dicAbility[PlayerAbility.Hp]));
                            _dicAbility[PlayerAbility.Atk] += (buff.GetUnit(PlayerAbility.Atk, this.Sep, this.Attribute, this.Racial, foothold_general_number, _dicAbility[PlayerAbility.Atk]));
                            _dicAbility[PlayerAbility.Def] += (buff.GetUnit(PlayerAbility.Def, this.Sep, this.Attribute, this.Racial, foothold_general_number, _dicAbility[PlayerAbility.Def]));
                        }
                    }
                }
            }
        }

        public virtual List<SkillDataStruct> GetAbilityDatas() {
            return new List<SkillDataStruct>();
        }

        public virtual List<SkillDataStruct> GetNormalAttackData() {
            return new List<SkillDataStruct>();
        }

        public virtual string Name {
            get {
                throw new System.NotSupportedException("Name必須被override");
            }
        }

        public virtual PlayerKind Kind {
            get {
                throw new System.NotSupportedException("Kind必須被override");
            }
        }

        public virtual PlayerSep1 Sep {
            get {
                throw new System.NotSupportedException("Sep必須被override");
            }
        }

        public virtual PlayerAttribute Attribute {
            get {
                throw new System.NotSupportedException("Attribute必須被override");
            }
        }

        /// <summary>
        /// Unlike the other virtual members here, this has a default (Nil) instead of throwing.
        /// </summary>
        public virtual PlayerRacial Racial {
            get {
                return PlayerRacial.Nil;
            }
        }

        /// <summary>
        /// Looks up the sep name by the overridden Sep cast to int.
        /// </summary>
        public string Sep1Name {
            get {
                return PBSettingsV3.Card.StringSep[(int)Sep].Name;
            }
        }

        public int GetBaseAbility(PlayerAbility type) {
            if (this._dicAbility.ContainsKey(type)) {
                return this._dicAbility[type];
            } else {
                throw new System.NotSupportedException("未知的基礎能力: " + type);
            }
        }

        /// <summary>
        /// Adds to the base value that value scaled by ExMultipliedByPercent with the rate mapped
        /// from the ability by To().
        /// </summary>
        public int GetAbility(PlayerAbility type) {

            var temp = GetBaseAbility(type);
            return temp + (temp.ExMultipliedByPercent(GetPercent(type.To())));
        }

        public int GetPercent(PlayerAbilityRate type) {
            if (this._dicAbilityRate.ContainsKey(type)) {
                return this._dicAbilityRate[type];
            } else {
                throw new System.NotSupportedException("未知的加成倍率: " + type);
            }
        }

        /// <summary>
        /// Only skills of ActionType.Open are considered; each one is created through
        /// BDBaseOpen.Create and runs only when IsEnough reports true.
        /// </summary>
        public void RunOpenActions() {
            foreach (SkillDataStruct skill in this.GetAbilityDatas()) {
                switch (skill.Type) {
                    case ActionType.Open:
                        BDBaseOpen action = BDBaseOpen.Create(skill.Id, this);

                        if (action.IsEnough()) {
                            action.RunAction();
                        }
                        break;
                }
            }
        }

		/// <summary>
		/// Prints the base Hp/Atk/Def values, not the rate-adjusted values from GetAbility.
		/// </summary>
		public override string ToString() {
			return string.Format("順序: {0}, 姓名: {1}, 部隊: {2}, 屬性: {3}, HP: {4}, ATK: {5}, DEF: {6}", 
                OrderId, Name, Sep, Attribute, _dicAbility[PlayerAbility.Hp], _dicAbility[PlayerAbility.Atk], _dicAbility[PlayerAbility.Def]);
		}

		public BattleTargetType ObjType {
			get {
				return BattleTargetType.Data;
			}
		}

		public int ObjIndex {
			get {
				return OrderId;
			}
		}

		public string ObjName {
			get {
				return Name;
			}
		}

		/// <summary>
		/// Both overloads that take a BDConditionParam ignore it and return the unconditional
		/// value.
		/// </summary>
		public int GetAbility(PlayerAbility ability, BDConditionParam param) {
			return GetAbility(ability);
		}

		public int GetPercent(PlayerAbilityRate type, BDConditionParam param) {
			return GetPercent(type);
		}

		public BDArray GetArray() {
			return null;
		}

		/// <summary>
		/// Filled by OnAddBuffer; OnRemoveBuffer leaves this list unchanged.
		/// </summary>
		public List<BDBaseBuffer> DefaultBuffers = new List<BDBaseBuffer>();

		/// <summary>
		/// Filled by OnAddBuilding.
		/// </summary>
		public List<BDBuildingObj> DefaultBuildings = new List<BDBuildingObj>();

		public int GetEnemyAbilityAverage(PlayerAbility ability) {
			return 0;
		}



		public bool IsEmpty {
			get {
                return false;
            }
		}

		public bool IsOnlyAttributeObj {
			get {
				return false;
			}
		}

		public bool IsFloorID(int A) {
			return false;
		}


		/// <summary>
		/// OnAddHp returns false; among the change requests below, only OnAddBuilding returns true
		/// here, and OnAddGas is virtual so BDHero can accept gas.
		/// </summary>
		public bool OnAddHp(int num) {
            return false;
		}

		public virtual bool OnAddGas(int num) {
            return false;
		}

		public bool OnAddCD(int num) {
            return false;
		}

		public bool OnChangeAttribute(PlayerAttribute attribute) {
            return false;
		}

		public bool OnAddFloor(BDMapFloorObj obj) {
            return false;
		}

		public bool OnAddBuilding(BDBuildingObj obj) {
            DefaultBuildings.Add(obj);
            return true;
		}

		public bool OnRemove() {
			return false;
		}

		public bool OnReset() {
			return false;
		}

		public bool OnCall(BDModel model, PlayerAttribute attribute) {
			return false;
		}

		public bool OnExchange() {
			return false;
		}

		public bool OnMoveMap(DirectionType direction, int shiftNum, List<int> addFloorIndexs) {
			return false;
		}

		public void OnDestroy() {
			
		}

        public void OnAddBuffer(BDBaseBuffer buffer) {
            this.DefaultBuffers.Add(buffer);
        }

        public void OnRemoveBuffer(BDBaseBuffer buffer) {
			
		}



		/// <summary>
		/// Returns 1 rather than 0, unlike most other numeric stubs here.
		/// </summary>
		public int GetBattleDef(BDConditionParam selfParam = null) {
			return 1;
		}

		public int GetExHurtRate(BDConditionParam param = null) {
			return 0;
		}

		public RelationType GetAttributeRelation(PlayerAttribute selfAttribute, PlayerAttribute targetAttribute) {
			return RelationType.Normal;
		}

		public float GetComboAddRate() {
			return 0f;
		}



		public void InsertReadyPassiveGroup(List<TimingType> timingTypes, BDConditionParam param = null) {
			
		}

		public bool IsDead {
			get {
                return false;
            }
		}

		public bool IsBuildingDead {
			get {
                return false;
            }
		}

		/// <summary>
		/// Hp, MaxHp, Gas and MaxGas have setters that discard writes and getters that return 0
		/// unless a subclass overrides them.
		/// </summary>
		public virtual int Hp {
			get {
                return 0;
            }
			set {
				
			}
		}

		public virtual int MaxHp {
			get {
				return 0;
			}
			set { 
				
			}
		}

		public virtual int Gas {
			get {
                return 0;
            }
			set {
				
			}
		}

		public virtual int MaxGas {
			get { 
				return 0;
            }
			set { 
				
			}
		}

		public int CenterRow {
			get {
                return 0;
            }
		}

		public int CenterCol {
			get {
                return 0;
            }
		}

		/// <summary>
		/// Position and range queries all answer false or an empty list, and GetTarget_Default
		/// returns null, since this model has no board position.
		/// </summary>
		public bool IsInColRangeAnyway(int A, int B) {
            return false;
        }

		public bool IsInRowRange(int A, int B) {
            return false;
        }

		public bool IsInColRange(int A, int B) {
            return false;
        }

		public bool IsMonsterAheadOfMe(int A, int B, int C, int D, int E) {
            return false;
        }

		public bool IsAlliesHpNotMax() {
            return false;
        }

		public bool IsHpCompareMaxHp(int A, int B) {
			return false;
		}

		public bool IsUnitAmountAhead(int A, int B, int C, int D, int E) {
			return false;
		}

		public bool IsFloorAmountAhead(int A, int B, int C) {
			return false;
		}

		public bool IsTargetAheadOfMe(IBDActionObj Target) {
			return false;
		}

		public IBDActionObj GetTarget_Default() {
			return null;
		}

		public List<IBDActionObj> GetTarget_AheadEnemy() {
			return new List<IBDActionObj>();
		}

		public List<IBDActionObj> GetTarget_AheadEmptyBlock() {
			return new List<IBDActionObj>();
		}

		public List<IBDActionObj> GetTarget_AheadMapBlock() {
			return new List<IBDActionObj>();
		}

		public List<IBDActionObj> GetTargetRange_Up(int num) {
			return new List<IBDActionObj>();
		}

		public List<IBDActionObj> GetTargetRange_Down(int num) {
			return new List<IBDActionObj>();
		}

		public List<IBDActionObj> GetTargetRange_Left(int num) {
			return new List<IBDActionObj>();
		}

		public List<IBDActionObj> GetTargetRange_Right(int num) {
			return new List<IBDActionObj>();
		}

		public List<IBDActionObj> GetTargetRange_UpDown(int num) {
			return new List<IBDActionObj>();
		}

		public List<IBDActionObj> GetTargetRange_LeftRight(int num) {
			return new List<IBDActionObj>();
		}

		public List<IBDActionObj> GetTargetRange_Around(int num) {
			return new List<IBDActionObj>();
		}

		public List<IBDActionObj> GetTargetRange_Cross(int num) {
			return new List<IBDActionObj>();
		}

		public List<IBDActionObj> GetTargetRange_X(int num) {
			return new List<IBDActionObj>();
		}

		public List<IBDActionObj> GetTargetRange_XUp(int num) {
			return new List<IBDActionObj>();
		}

		public List<IBDActionObj> GetTargetRange_XDown(int num) {
			return new List<IBDActionObj>();
		}

		public List<IBDActionObj> GetTargetRange_InArray() {
			return new List<IBDActionObj>();
		}

	}
}
