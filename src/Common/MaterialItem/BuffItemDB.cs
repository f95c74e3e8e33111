/*
 * Represents an owned foothold buff with a level and a remaining time, which AddToResource adds to
 * buff data. Every buff effect first passes CheckBuffType, which requires a matching buff type, a
 * live time, and a region that covers the map currently set in the jigsaw UI data. Once those
 * checks hold, the Get…Buff methods pass the level and a base value to the row's GetUnit, and the
 * Get…BuffStr methods build display lines.
 */
using Assets.Common.Scripts.Datas.UIData;
using Common.Players;

namespace Common.MaterialItem
{
    public class BuffItemDB : BuffItemBase
    {
        public BuffItemDB(int configID, int level, int time = -1) : base(configID)
        {
            _level = level;
            // BuffTime defaults to -1 when no time is given.
            BuffTime = time;
        }

        /// <summary>
        /// The Json payload db[1] holds the buff ID, the level and the remaining time, in that
        /// order.
        /// </summary>
        public BuffItemDB(Json db) : this(db[1][0].IntValue, db[1][1].IntValue, db[1][2].IntValue)
        {
        }

        public override int Number
        {
            get
            {
                // A time of exactly 0 sets the value to zero, and with it the name, which is built
                // from Number; -1 or any positive time keeps the level-based value.
                var num = BuffTime == 0 ? 0 : base.Number;
                return num;
            }
        }

        public int BuffTime { get; set; }

        public override void AddToResource()
        {
            Data.PBDatas.BuffData.AddBuff(this);
        }

        public bool CheckBuffType(FootholdBuffType type)
        {
            if (BuffType == type && CheckBuffTime() && CheckRegion())
                return true;
            return false;
        }

        public bool CheckBuffTime()
        {
            // A buff whose configured time is -1 passes whatever its instance time is; otherwise
            // only an instance time of 0 fails, e.g. a configured time of 3600 with BuffTime 0
            // returns false.
            return ConfigBuffTime == -1 || BuffTime != 0;
        }

        public bool CheckRegion()
        {
            // Global buffs apply on any map; all other buffs apply only when the jigsaw UI's
            // current MapID equals this buff's MapId.
            if (RegionType == BuffRegionType.Global)
                return true;
            var data = (JigsawUIData) Data.PBDatas.UIDatas.UI(SID.JigsawController);
            if (data.MapID == MapId)
                return true;
            return false;
        }

        public float GetOfficeBuff(OfficePointItemType type, OfficeBuffType buffType, int baseValue)
        {
            if (CheckBuffType(FootholdBuffType.Office))
                return SettingsData.GetUnit(type, buffType, Level, baseValue);
            return 0f;
        }

        private bool CheckOfficeType(Json json, OfficePointItemType type)
        {
            foreach (var pair in json)
            {
                var effectType = pair.Value.IntValue;
                if (effectType == 0)
                    return true;
                if (effectType == (int) type)
                    return true;
            }
            return false;
        }

        private bool CheckOfficeBuffType(Json json, OfficeBuffType type)
        {
            foreach (var pair in json)
            {
                var effectType = (int) pair.Value;
                if (effectType == 0)
                    return true;
                if (effectType == (int) type)
                    return true;
            }
            return false;
        }

        public string GetHeroBuffStr(PlayerBase hero)
        {
            // A line is produced only when the buff is an active hero buff and the hero meets the
            // row's condition for at least one of HP, attack or defense.
            if (CheckBuffType(FootholdBuffType.HeroUpAbility)
                && (SettingsData.CheckCondition(PlayerAbility.Hp, hero.Sep, hero.Attribute, hero.Racial)
                    || SettingsData.CheckCondition(PlayerAbility.Atk, hero.Sep, hero.Attribute, hero.Racial)
                    || SettingsData.CheckCondition(PlayerAbility.Def, hero.Sep, hero.Attribute, hero.Racial)))
            {
                var str = RegionType == BuffRegionType.Global
                    ? Settings.PBSettingsV3.String[2004].Msg
                    : Settings.PBSettingsV3.String[2005].Msg;
                // The trailing newline lets lines from several buffs be joined into one block.
                return str.ExCombineString(Name) + "\n";
            }
            return string.Empty;
        }

        public int GetHeroBuff(PlayerBase hero, PlayerAbility type, int baseValue)
        {
            if (CheckBuffType(FootholdBuffType.HeroUpAbility))
            {
                // Unlike GetHeroBuffStr, this makes no CheckCondition call; the hero's Sep,
                // Attribute and Racial go to GetUnit together with the level and the base value.
                return SettingsData.GetUnit(type, hero.Sep, hero.Attribute, hero.Racial, Level, baseValue);
            }
            return 0;
        }

        public string GetArmyBuffStr(PlayerNewArmy army)
        {
            if (CheckBuffType(FootholdBuffType.ArmyUpAbility)
                && (SettingsData.CheckCondition(PlayerAbility.Hp, army.Sep, army.Attribute, army.Racial)
                    || SettingsData.CheckCondition(PlayerAbility.Atk, army.Sep, army.Attribute, army.Racial)
                    || SettingsData.CheckCondition(PlayerAbility.Def, army.Sep, army.Attribute, army.Racial)))
            {
                return "還不知道要顯示什麼字串";
            }
            return string.Empty;
        }

        public int GetArmyBuff(PlayerArmyBase army, PlayerAbility type, int baseValue)
        {
            if (CheckBuffType(FootholdBuffType.ArmyUpAbility))
                return SettingsData.GetUnit(type, army.Sep, army.Attribute, army.Racial, Level, baseValue);
            return 0;
        }
    }
}
