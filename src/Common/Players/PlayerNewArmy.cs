/*
 * Describes an army unit built from a technology id. The constructors turn a technology id and
 * step into an army-table row id through the technology settings, and the stat, name and ability
 * properties read that row. AtkByHero and DefByHero combine a hero's stat with the technology's
 * stat at FoundationsTecLV, then send the result through GetBuff, which subclasses can replace.
 * GetMatchScoreWithHero and LevelUpRate are plain calculations over attribute, Sep and level.
 */
using Common.Players;
using Common.Settings;
using Common.Settings.TablesV3;
using UnityEngine;

namespace Common.Players
{
    public class PlayerNewArmy : PlayerArmyBase
    {
        private CardTable.ArmyTable.Row _armyTableRow = null;
        protected int _tecArmyID;
        /// <summary>
        /// The army-table id comes from the technology id and step. _tecArmyID keeps the technology
        /// id for TecID and the technology lookups.
        /// </summary>
        public PlayerNewArmy(int tecID, int step) : base(PBSettingsV3.Technology.GetArmyId(tecID,step))
        {
            _tecArmyID = tecID;
        }

        public PlayerNewArmy(int tecID, int step, int level) : base(PBSettingsV3.Technology.GetArmyId(tecID, step), level)
        {
            _tecArmyID = tecID;
        }

        /// <summary>
        /// Reads the current step and level for this technology from PlayerData, so the unit
        /// mirrors the player's own progress.
        /// </summary>
        public PlayerNewArmy(int tecID) : base(PBSettingsV3.Technology.GetArmyId(tecID, Common.Data.PBDatas.PlayerData.GetStepByTecID(tecID)), Common.Data.PBDatas.PlayerData.GetLvByTecID(tecID))
        {
            _tecArmyID = tecID;
        }

        /// <summary>
        /// Takes a config id directly and sets no technology id, so _tecArmyID stays 0 for TecID
        /// lookups.
        /// </summary>
        public PlayerNewArmy(int configID, int born, int level, int breakNum)
            : base(configID, born, level, breakNum)
        {
            
        }



        /// <summary>
        /// Looked up on every read, whereas ArmyTableRow caches the same row after its first use.
        /// </summary>
        private CardTable.ArmyTable.Row ArmySettingsData { get { return PBSettingsV3.Card.Army[TableId]; } }

        /// <summary>
        /// Army units always use ability row 0.
        /// </summary>
        public override Common.Settings.TablesV3.SkillTable.AtkATable.Row AbilityRow { get { return PBSettingsV3.Skill.AtkA[0]; } }

        public CardTable.ArmyTable.Row ArmyTableRow
        {
            get
            {
                if (_armyTableRow == null)
                {
                    _armyTableRow = ArmySettingsData;
                }
                return _armyTableRow;
            }
        }

        public override string Name { get { return ArmyTableRow.Name; } }

        public override PlayerKind Kind { get { return PlayerKind.ARMY; } }

        public override int Star { get { return ArmyTableRow.Star; } }

        public override PlayerSep1 Sep { get { return (PlayerSep1)ArmyTableRow.SepId; } }

        public override PlayerAttribute Attribute { get { return ArmyTableRow.MainAttribute; } }

        public override int ConfigHp { get { return ArmyTableRow.Hp; } }

        public override int ConfigAtk { get { return ArmyTableRow.Atk; } }

        public override int ConfigDef { get { return ArmyTableRow.Def; } }

        /// <summary>
        /// Maps the row's normal attack through the AtkS table to the action id for argument 1.
        /// </summary>
        public override int NormalAttackId { get { return PBSettingsV3.Skill.AtkS[ArmyTableRow.NormalAttack].ActionId(1); } }

        public override ResourceItemType ResourceType { get { return ResourceItemType.ARMY; } }

        public override GameObject AddSmallCardObj(GameObject parent, object[] param = null)
        {
            var uicardobj =
                ResourcePool.Instance.Load(parent, "prefabs/ResourceItem/SmallCard/PlayerSmallCardV2", this, param);
            return uicardobj.gameObject;
        }

        public override GameObject AddBigCardObj(GameObject parent, object[] param = null)
        {
            var uicardobj =
                ResourcePool.Instance.Load(parent, "prefabs/ResourceItem/BigCard/ArmyBigCard", this, param);
            return uicardobj.gameObject;
        }


        /// <summary>
        /// 兵種等級上限
        /// </summary>
        public int LevelMax { get { return ArmySettingsData.LvMax; } }

        /// <summary>
        /// 需要科技等級
        /// </summary>
        public int TecCondition { get { return ArmySettingsData.TecCondition; } }

        /// <summary>
        /// 攻擊供獻
        /// </summary>
        public float AtkRatio { get { return ArmySettingsData.AtkRatio; } }
        /// <summary>
        /// 防禦供獻
        /// </summary>
        public float DefRatio { get { return ArmySettingsData.DefRatio; } }

        /// <summary>
        /// Virtual so a subclass can change the id; TecID, and through it TecAtk, TecDef and
        /// Racial, all go through this property.
        /// </summary>
        public virtual int ItemID { get { return this._tecArmyID; } }
        public int TecID { get { return ItemID; } }

        public enum RationTyp
        {
            Str = 1,//Table.Row.MainAttribute == Hero.Race(舉例配表戰鬥職業為牧師)
            Int = 0,//Table.Row.MainAttribute == Hero.MainRacheStutus >= 2(舉例配表戰鬥職業為道士 而蒼研谷有搭配道士 所以MainRacheStutus >= 2)
            Agi = -1,//Table.Row.MainAttribute != Hero.Race() && Table.Row.MainAttribute != Hero.MainRacheStutus >= 2
        }

        /// <summary>
        /// 增加兵種攻擊比係數
        /// </summary>
        /// <returns></returns>
        public int AtkByHero(PlayerBase hero)
        {
            // The table row mixes the hero's buffed Atk with TecAtk, using the hero's attribute
            // and Sep. The buff step runs last, on that combined value.
            int atk = ArmySettingsData.AtkByHero(hero.Atk, TecAtk, hero.Attribute, hero.Sep);

            return GetBuff(this, PlayerAbility.Atk,atk);
        }

 


        /// <summary>
        /// 增加兵種防禦比係數
        /// </summary>
        /// <returns></returns>
        public int DefByHero(PlayerBase hero)
        {
            // Same order as AtkByHero, using Def and TecDef.
            int def = ArmySettingsData.DefByHero(hero.Def, TecDef, hero.Attribute, hero.Sep);

            return GetBuff(this, PlayerAbility.Def, def);
        }


        /// <summary>
        /// BasicHPWithoutBuff現在兵種初始攻 則是:技能點*技能配數 + 基礎表對應兵種 %%%hp (原技能公式+have=result)
        /// 不包含強化點和行數
        /// 若要加計算可用此方法再加上去 技能配數%%
        /// 
        /// </summary>
        /// <param name="hero">玩家</param>
        /// <param name="type">兵種</param>
        /// <param name="pointBase">目前配數</param>
        /// <returns></returns>
        protected virtual int GetBuff(PlayerArmyBase hero, PlayerAbility type, int pointBase)
        {
            // Returns the buffed value for the army through BuffData; ThirdNewArmy replaces this
            // with its own buff list.
            return Common.Data.PBDatas.BuffData.GetArmyBuff(hero, type, pointBase);
        }




        /// <summary>
        /// 計算最後兵種基礎等級 value+科技等級
        /// </summary>
        public int FoundationsTecLV
        {
            // For example, Level 4 with a row BaseLv of 10 gives 14, which is the level passed to
            // ConfigTecAtk and ConfigTecDef.
            get { return this.Level + ArmySettingsData.BaseLv; }
        }


        public int TecAtk
        {
            get { return PBSettingsV3.Technology[TecID].ConfigTecAtk(FoundationsTecLV); }
        }

        public int TecDef
        {
            get { return PBSettingsV3.Technology[TecID].ConfigTecDef(FoundationsTecLV); }
        }

        public string ArmyAbilityName { get { return PBSettingsV3.Skill.StringAtkA[ArmyTableRow.AbilityId].Name; } }
        public string ArmyAbilityDescription { get { return PBSettingsV3.Skill.StringAtkA[ArmyTableRow.AbilityId].Msg; } }

        #region MakeRacheStutas
        public override PlayerRacial Racial { get { return (PlayerRacial)PBSettingsV3.Technology[TecID].Racial; } }
        #endregion

        /// <summary>
        /// 兵種是否符合主將
        /// 傳入主將兵種
        /// </summary>
        public HeroArmyMatchType GetMatchScoreWithHero(PlayerAttribute heroAttribute, PlayerSep1 heroSep)
        {
            // Attribute is worth 2 and Sep is worth 1, so the score runs from 0 to 3 before the
            // cast: both match gives 3, attribute only gives 2, Sep only gives 1, and neither
            // gives 0.
            int match = 0;
            if (this.Attribute == heroAttribute)
            {
                match += 2;
            }

            if (this.Sep == heroSep)
            {
                match += 1;
            }

            return (HeroArmyMatchType)match;
        }

        public static int LevelUpRate(int level, RationTyp type)
        {
            // Integer division after adding the enum offset. Level 5 gives 2 for Str, 1 for Int
            // and 1 for Agi; level 0 with Agi gives -1/3, which C# truncates to 0.
            return (level + (int)type) / 3;
        }

        public int LevelUpRate(RationTyp type)
        {
            // Same rule, using this unit's own Level.
            return (Level + (int)type) / 3;
        }
    }
}
