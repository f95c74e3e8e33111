/*
 * Models a hero in battle data, with most values read from the card table row for TableId and from
 * the player's saved data (level, born, break, awake and enhancement values). The constructor
 * replaces the base Hp/Atk/Def with the unbuffed table values. It then derives MaxGas and the
 * starting Gas from awake stages, and finally applies outside buffs through CheckOutsideBuff.
 * Table rows are looked up again on every property access rather than cached. Skill and ability
 * data come from three sources: the card row, the army row for ArmyId, and the sep row.
 */
using System.Collections.Generic;
using TablesV3 = Common.Settings.TablesV3;
using Common.Settings;

namespace Battle.Data {

    public class BDHero : BDPlayer {

        /// <summary>
        /// Backing value for Gas; the Gas setter keeps it within 0..MaxGas.
        /// </summary>
        private int _nowGas;

        public PlayerDBData DBData {
            get;
            private set;
        }

        public int ArmyId {
            get;
            private set;
        }

        public bool IsFriend {
            get;
            private set;
        }

        public int MainSkillId {
            get {
                return this._tableRow.SIdG1;
            }
        }

        /// <summary>
        /// Resolved from PBSettingsV3.Card on each access, keyed by the TableId passed to the base
        /// constructor (db.Id).
        /// </summary>
        private TablesV3.CardTable.Row _tableRow {
            get {
                return PBSettingsV3.Card[TableId];
            }
        }

        /// <summary>
        /// Ability row for the card's ChIdG1; ChName, ChDescription and GetChDatas all read through
        /// it.
        /// </summary>
        private TablesV3.SkillTable.AtkATable.Row _tableChRow {
            get {
                return AtkAbilityRow(this._tableRow.ChIdG1);
            }
        }

        /// <summary>
        /// Skill row for MainSkillId, shared by the MainSkill name, description and data members.
        /// </summary>
        private TablesV3.SkillTable.AtkSTable.Row _tableMSRow {
            get {
                return AtkSkillRow(MainSkillId);
            }
        }

        /// <summary>
        /// Clamps on every write. For example, with MaxGas 100 and Gas 80, OnAddGas(50) stores 100,
        /// and writing -10 stores 0. Changing MaxGas later does not re-clamp the stored value.
        /// </summary>
        public override int Gas {
            get {
                return _nowGas;
            }
            set {
                _nowGas = value;

                if (_nowGas > MaxGas) {
                    _nowGas = MaxGas;
                } else if (_nowGas < 0) {
                    _nowGas = 0;
                }
            }
        }

        /// <summary>
        /// Must be assigned before Gas, because the Gas setter clamps against it.
        /// </summary>
        public override int MaxGas { get; set; }

        /// <summary>
        /// Recomputed on each call from Level, Born, Break and EnhanceHp; the Atk and Def versions
        /// below follow the same pattern with their own enhancement values.
        /// </summary>
        public int HpWithoutBuff {
            get {
                return this._tableRow.GetBasicHpWithoutBuff(this.DBData.Level, this.DBData.Born, this.DBData.Break, this.DBData.EnhanceHp);
            }
        }

        public int AtkWithoutBuff {
            get {
                return this._tableRow.GetBasicAtkWithoutBuff(this.DBData.Level, this.DBData.Born, this.DBData.Break, this.DBData.EnhanceAtk);
            }
        }

        public int DefWithoutBuff {
            get {
                return this._tableRow.GetBasicDefWithoutBuff(this.DBData.Level, this.DBData.Born, this.DBData.Break, this.DBData.EnhanceDef);
            }
        }

        public AttributeStruct GetAttributeRate() {
            return this._tableRow.GetAttributeStruct(this.DBData.Break);
        }

        public override System.Collections.Generic.List<SkillDataStruct> GetAbilityDatas() {
            // Abilities come from the army row for ArmyId, not from the card row.
            return AtkAbilityRow(PBSettingsV3.Card.Army[ArmyId].AbilityId).GetStructs();
        }

        /// <summary>
        /// Delegates to PlayerAwakeMethod using the saved Awake and Break values; stage numbers 1,
        /// 3 and 5 are used in this class.
        /// </summary>
        public bool AwakeStatus(int index) {
            return PlayerAwakeMethod.AwakeStatus(index, this.DBData.Awake, this.DBData.Break);
        }

        public override string Name {
            get {
                return this._tableRow.Name;
            }
        }

        public override PlayerKind Kind {
            get {
                return PlayerKind.HERO;
            }
        }

        public override PlayerSep1 Sep {
            get {
                return (PlayerSep1)this._tableRow.SepId;
            }
        }

        public override PlayerAttribute Attribute {
            get {
                return this._tableRow.MainAttribute;
            }
        }

        public int Star {
            get {
                return this._tableRow.Star;
            }
        }

        public override int SepAbilityCond() {
            return SepRow().HeroSepCond;
        }

        public override System.Collections.Generic.List<SkillDataStruct> GetSepAbilityDatas() {
            return AtkAbilityRow(SepRow().HeroSepId).GetStructs();
        }

        public override int NormalAttackId {
            get {
                return this._tableRow.NormalAttack;
            }
        }

        /// <summary>
        /// The grid value depends on whether awake stage 1 is reached.
        /// </summary>
        public int ChGrid {
            get {
                return this._tableRow.GetChGridByBorn(AwakeStatus(1));
            }
        }

        public string ChName {
            get {
                return this._tableChRow.Name;
            }
        }

        public string ChDescription {
            get {
                return this._tableChRow.Description;
            }
        }

        public System.Collections.Generic.List<SkillDataStruct> GetChDatas() {
            return this._tableChRow.GetStructs();
        }

        /// <summary>
        /// True once Gas has reached MaxGas; when MaxGas is 0, this is always true.
        /// </summary>
        public bool IsEnoughGas {
            get {
                return Gas >= MaxGas;
            }
        }

        public string MainSkillName {
            get {
                return this._tableMSRow.Name;
            }
        }

        public string MainSkillDescription {
            get {
                return this._tableMSRow.Description;
            }
        }

        public System.Collections.Generic.List<SkillDataStruct> GetMainSkillDatas() {
            return this._tableMSRow.GetStructs();
        }

        /// <summary>
        /// Always reports success; any overflow or underflow is absorbed by the Gas setter's clamp.
        /// </summary>
        public override bool OnAddGas(int num) {
            Gas += num;
            return true;
        }

        /// <summary>
        /// The base constructor has already added the ability keys and seeded the rates, so the
        /// assignments below overwrite the base values of 0.
        /// </summary>
        public BDHero(int order, PlayerDBData db, int armyId, Json buf, bool isFriend) : base(order, db.Id) {
            DBData = db;
            ArmyId = armyId;
            IsFriend = isFriend;

            _dicAbility[PlayerAbility.Hp] = HpWithoutBuff;
            _dicAbility[PlayerAbility.Atk] = AtkWithoutBuff;
            _dicAbility[PlayerAbility.Def] = DefWithoutBuff;

            // MaxGas depends on awake stage 3 and is set before Gas so that the clamp uses it.
            MaxGas = _tableRow.GetSkillGasByAwake(AwakeStatus(3));
            // At awake stage 5, the starting Gas is MaxGas.ExMultipliedByPercent of fixed setting
            // 2703's value; otherwise it starts at 0.
            Gas = AwakeStatus(5) ? MaxGas.ExMultipliedByPercent((int)PBSettingsV3.Fixed[2703].Value) : 0;

            // Runs last because outside buffs are computed from, and added to, the base values set
            // just above.
            CheckOutsideBuff(buf);
        }

        public override string ToString() {
            return string.Format("[英雄]{0}", base.ToString());
        }
    }

}
