/*
 * Abstract base for player-side battle models that looks up card and skill table rows.
 * SepAbilityCond, GetSepAbilityDatas and NormalAttackId throw unless a subclass overrides them.
 * GetNormalAttackData reads NormalAttackId, so a subclass that does not override that property
 * fails as soon as its normal attack data is requested.
 */
using System.Collections.Generic;

namespace Battle.Data
{
    public abstract class BDPlayer : BDModel
    {
        public BDPlayer(int order, int id) : base(order, id) { }

        /// <summary> 靈魂都必須有自己的絆技條件 </summary>
        protected Common.Settings.TablesV3.CardTable.SepTable.Row SepRow() { return Common.Settings.PBSettingsV3.Card.Sep[(int)Sep]; }

        /// <summary>
        /// The AtkA skill table is indexed directly by the given id.
        /// </summary>
        protected Common.Settings.TablesV3.SkillTable.AtkATable.Row AtkAbilityRow(int id) { return Common.Settings.PBSettingsV3.Skill.AtkA[id]; }

        protected Common.Settings.TablesV3.SkillTable.AtkSTable.Row AtkSkillRow(int id) { return Common.Settings.PBSettingsV3.Skill.AtkS[id]; }

        /// <summary> 絆技位置 </summary>
        public virtual int SepAbilityCond() { throw new System.NotSupportedException("SepAbilityCond必須被override"); }

        /// <summary> 靈魂都必須有自己的絆技能力 </summary>
        public virtual List<SkillDataStruct> GetSepAbilityDatas() { throw new System.NotSupportedException("GetSepAbilityDatas必須被override"); }

        /// <summary> 普通技能id </summary>
        public virtual int NormalAttackId { get { throw new System.NotSupportedException("NormalAttackId必須被override"); } }

        public override List<SkillDataStruct> GetNormalAttackData()
        {
            // The normal attack data comes from the AtkS row for NormalAttackId, converted by
            // GetStructs.
            return AtkSkillRow(NormalAttackId).GetStructs();
        }
    }
}
