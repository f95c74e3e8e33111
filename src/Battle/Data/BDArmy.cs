/*
 * Holds the battle data for a player's army unit and reads its name, kind, sep, attribute, normal
 * attack and skill text from the army card table row at TableId. The constructor takes the hero's
 * base attack and defence, turns them into the army's values through that row with the tech id and
 * level, and then runs the outside-buff check on the given Json. Racial comes from the technology
 * table row at TecID.
 */
using System.Collections.Generic;
using Common.Settings;
using Common.Settings.TablesV3;

namespace Battle.Data
{
    public class BDArmy : BDPlayer
    {
        public BDArmy(int order, int id, int tecId, int level, BDHero heroData, Json buf)
            : base(order, id)
        {
            TecID = tecId;
            // Atk and Def are both computed from the hero's base value, TecID, level, the hero's
            // Attribute and its Sep. They are stored before CheckOutsideBuff runs, and TecID must
            // be set first.
            _dicAbility[PlayerAbility.Atk] = _tableRow.AtkByHero(heroData.GetBaseAbility(PlayerAbility.Atk), TecID, level, heroData.Attribute, heroData.Sep);
            _dicAbility[PlayerAbility.Def] = _tableRow.DefByHero(heroData.GetBaseAbility(PlayerAbility.Def), TecID, level, heroData.Attribute, heroData.Sep);

            CheckOutsideBuff(buf);
        }

        #region ScriptTable

        /// <summary>
        /// The row is looked up again on every access, so each property below reads the table's
        /// current entry for TableId.
        /// </summary>
        private CardTable.ArmyTable.Row _tableRow { get { return PBSettingsV3.Card.Army[TableId]; } }

        #endregion

        #region Propety
        /// <summary>
        /// 玩家認領科技FK(用來取得前景)
        /// </summary>
        public int TecID { get; private set; }
        public override string Name { get { return _tableRow.Name; } }
        public override PlayerKind Kind { get { return PlayerKind.ARMY; } }
        public override PlayerSep1 Sep { get { return (PlayerSep1)_tableRow.SepId; } }
        public override PlayerAttribute Attribute { get { return _tableRow.MainAttribute; } }
        /// <summary>
        /// Unlike the other properties, racial is read from the technology table through TecID, not
        /// from the army row.
        /// </summary>
        public override PlayerRacial Racial { get { return (PlayerRacial)PBSettingsV3.Technology[TecID].Racial; } }

        #endregion

        #region Func

        public override int SepAbilityCond()
        {
            return SepRow().ArmySepCond;
        }
        public override List<SkillDataStruct> GetSepAbilityDatas()
        {
            // The sep abilities come from the attack ability table, keyed by the ArmySepId in the
            // sep row.
            return AtkAbilityRow(SepRow().ArmySepId).GetStructs();
        }
        /// <summary>
        /// 取得此部隊的普通攻擊
        /// </summary>
        public override int NormalAttackId { get { return _tableRow.NormalAttack; } }
        #endregion

        #region Func

        #region 主動技

        /// <summary>
        /// 取得此部隊的主動技A名稱
        /// </summary>
        public string ArmyAtkAName { get { return AtkAbilityRow(_tableRow.AbilityId).Name; } }

        /// <summary>
        /// 取得此部隊的主動技A描述
        /// </summary>
        public string ArmyAtkADescription { get { return AtkAbilityRow(_tableRow.AbilityId).Description; } }
        #endregion

        #endregion

        #region Overrides of Object

        public override string ToString()
        {
            return string.Format("[部隊]{0}", base.ToString());
        }

        #endregion
    }
}
