/*
 * Defines the card table and, as properties fetched on first use, the tables tied to it: card
 * names and stories, groups and their names, army units and their names, weapons and their names,
 * and buildings and their names. Name properties on the rows look up the matching string table
 * through the global PBSettingsV3.Card instance and give null when the id has no string row. Card
 * rows derive base Hp, Atk and Def, charge grid, skill gas and attribute rates from their own
 * columns plus values from PBSettingsV3.Fixed. Army rows derive attack and defence from a hero's
 * stats, a technology level and bonuses for a matching attribute or group.
 */
using System;
using System.Collections.Generic;
using Engine.TableV3;
using UniLinq;

namespace Common.Settings.TablesV3
{
    /// <summary>
    /// Rows are fetched by integer id through the base table's indexer. The nested tables below are
    /// separate TableBase instances, reached through properties of this one.
    /// </summary>
    public class CardTable : TableBase<CardTable.Row>
    {
        /// <summary>
        /// Configuration of one card; the methods at its end combine its columns with values read
        /// from PBSettingsV3.Fixed.
        /// </summary>
        public class Row : TableRowBase
        {
            [JsonName(0)]
            public override int Id { get; set; }
            /// <summary> 名稱Id </summary>
            [JsonName(1)] public int NameId { get; set; }

            /// <summary> 名稱 </summary>
            [JsonIgnore] public string Name => PBSettingsV3.Card.StringCard[NameId]?.Msg;

            /// <summary> 樣式編號 </summary>
            [JsonName(2)] public int OId { get; set; }

            /// <summary> 星等 </summary>
            [JsonName(3)] public int Star { get; set; }

            /// <summary> 組別 </summary>
            [JsonName(4)] public int SepId { get; set; }

            /// <summary> 卡片類型 </summary>
            [JsonName(5)] public int KindId { get; set; }

            /// <summary> 主屬性類型 </summary>
            [JsonName(6)] public int AttributeTypeId { get; set; }

            /// <summary> 屬性機率（水） </summary>
            [JsonName(7)] public int WaterRate { get; set; }

            /// <summary> 屬性機率（火） </summary>
            [JsonName(8)] public int FireRate { get; set; }

            /// <summary> 屬性機率（樹） </summary>
            [JsonName(9)] public int WoodRate { get; set; }

            /// <summary> 屬性機率（雷） </summary>
            [JsonName(10)] public int ThunderRate { get; set; }

            /// <summary> 進化回推 </summary>
            [JsonName(11)] public int Gradeup { get; set; }

            /// <summary> 出售價格方式 </summary>
            [JsonName(12)] public int SellMoney { get; set; }

            /// <summary> 卡片索引位置 </summary>
            [JsonName(13)] public string PicIndex { get; set; }

            /// <summary> 卡片圖案名稱 </summary>
            [JsonName(14)] public int PicVer { get; set; }

            /// <summary> 必殺技能對應的位置 </summary>
            [JsonName(15)] public Json HeadPosition { get; set; }

            /// <summary> 領獎封面需求碎片數量 </summary>
            [JsonName(16)] public int Jigsaw { get; set; }

            /// <summary> 分顆碎片</summary>
            [JsonName(17)] public int OfficeRatio { get; set; }

            /// <summary> 困難戰五星碎片最大值 </summary>
            [JsonName(18)] public int HeroChipMax { get; set; }

            /// <summary> 通常戰獲得五星碎片最大值 </summary>
            [JsonName(19)] public int CommonChipMax { get; set; }

            /// <summary> Hp </summary>
            [JsonName(20)] public int Hp { get; set; }

            /// <summary> 攻擊 </summary>
            [JsonName(21)] public int Atk { get; set; }

            /// <summary> 防禦 </summary>
            [JsonName(22)] public int Def { get; set; }

            /// <summary> 命中 </summary>
            [JsonName(23)] public int Hit { get; set; }

            /// <summary> HP企劃値 </summary>
            [JsonName(24)] public float HpUpRatio { get; set; }

            /// <summary> Atk企劃値 </summary>
            [JsonName(25)] public float AtkUpRatio { get; set; }

            /// <summary> Def企劃値 </summary>
            [JsonName(26)] public float DefUpRatio { get; set; }

            /// <summary> Hit企劃値 </summary>
            [JsonName(27)] public float HitUpR { get; set; }

            /// <summary> 必殺 </summary>
            [JsonName(28)] public int NormalAttack { get; set; }

            /// <summary> 蓄氣 </summary>
            [JsonName(29)] public int ChGrid { get; set; }

            /// <summary> 圖示 </summary>
            [JsonName(30)] public int ChIcon { get; set; }

            /// <summary> 可蓄氣編號1 </summary>
            [JsonName(31)] public int ChIdG1 { get; set; }

            /// <summary> 可蓄氣編號2 </summary>
            [JsonName(32)] public int ChIdG2 { get; set; }

            /// <summary> 技能真氣槽 </summary>
            [JsonName(33)] public int SkillGas { get; set; }

            /// <summary> 技能編號1 </summary>
            [JsonName(34)] public int SIdG1 { get; set; }

            /// <summary> 技能編號2 </summary>
            [JsonName(35)] public int SIdG2 { get; set; }

            /// <summary> 橘字控制 可用編號:0:左 1:中 2:右 3:左中 4:中右 5:左右 6:全能 </summary>
            [JsonName(36)] public int ActiveModeLeft { get; set; }

            /// <summary> 橘字控制 可用編號:0:左 1:中 2:右 3:左中 4:中右 5:左右 6:全能 </summary>
            [JsonName(37)] public int ActiveModeCenter { get; set; }

            /// <summary> 橘字控制 可用編號:0:左 1:中 2:右 3:左中 4:中右 5:左右 6:全能 </summary>
            [JsonName(38)] public int ActiveModeRight { get; set; }

            /// <summary> 防護塔通常攻擊 </summary>
            [JsonName(39)] public int DefNormalAttackId { get; set; }

            /// <summary> 防守一技數量上限 </summary>
            [JsonName(40)] public int MaxDefA { get; set; }

            /// <summary> 防守一技可用編號 1 </summary>
            [JsonName(41)] public int DAId1 { get; set; }

            /// <summary> 防守二技數量上限 </summary>
            [JsonName(42)] public int MaxDefS { get; set; }

            /// <summary> 防守二技可用編號 1 </summary>
            [JsonName(43)] public int DSId1 { get; set; }

            /// <summary> 擊破數據表 </summary>
            [JsonName(44)] public Json BreakData { get; set; }

            [JsonName(45)] public bool Mirror { get; set; }

            [JsonName(46)] public bool Release { get; set; }

            [JsonName(47)] public bool Motion { get; set; }

            /// <summary>
            /// Casts the raw AttributeTypeId to PlayerAttribute with no range check, so a column
            /// value outside the enum's members still casts. GetAttributeStruct uses it to pick
            /// which attribute receives the break bonus.
            /// </summary>
            public PlayerAttribute MainAttribute => (PlayerAttribute)AttributeTypeId;

            /// <summary>
            /// Returns 0 whenever ChGrid is 0 or negative, whatever isAwake says. For a positive
            /// ChGrid, an awake card subtracts the value of entry 2621 in PBSettingsV3.Fixed,
            /// truncated to int, and the result is raised to at least 1. For example, ChGrid 5 with
            /// a value of 2 gives 3, and with a value of 6 gives -1, which is clamped to 1.
            /// </summary>
            public int GetChGridByBorn(bool isAwake)
            {
                var chGrid = ChGrid;
                if (chGrid > 0)
                {
                    if (isAwake)
                    {
                        chGrid = chGrid - (int)PBSettingsV3.Fixed[2621].Value;
                    }
                    // Only the awake path can reach this clamp, since a positive ChGrid is already
                    // at least 1.
                    if (chGrid < 1)
                    {
                        chGrid = 1;
                    }
                    return chGrid;
                }
                return 0;
            }

            /// <summary>
            /// An awake card passes 100 minus the int value of Fixed entry 2702 to
            /// ExMultipliedByPercent, so a value of 20 passes 80. Otherwise SkillGas is returned as
            /// stored.
            /// </summary>
            public int GetSkillGasByAwake(bool isAwake)
            {
                if (isAwake)
                {
                    return SkillGas.ExMultipliedByPercent(100 - (int)PBSettingsV3.Fixed[2702].Value);
                }
                return SkillGas;
            }
            /// <summary>
            /// Only index 1 is mapped, to DAId1. Any other index throws NotSupportedException with
            /// the index in the message, so every caller must pass 1.
            /// </summary>
            public int DefAId(int index)
            {
                switch (index)
                {
                    case 1:
                        return DAId1;
                    default:
                        throw new NotSupportedException("取得錯誤防守特性編號: " + index);

                }
            }

            /// <summary>
            /// Same shape as DefAId, for the second defence list: index 1 returns DSId1 and every
            /// other index throws NotSupportedException.
            /// </summary>
            public int DefSId(int index)
            {
                switch (index)
                {
                    case 1:
                        return DSId1;
                    default:
                        throw new NotSupportedException("取得錯誤防守技能編號: " + index);
                }
            }

            /// <summary>
            /// Fetches the break bonus rate for this card's Id, its break count and the Hp ability
            /// from PBSettingsV3.Fixed and narrows it to float. It then passes that rate, with the
            /// level, born value, base Hp, Hp growth ratio and enhancement, to GetBasicHpV1, which
            /// produces the result. The Atk and Def methods below follow the same two steps with
            /// their own columns; Hit has no such method.
            /// </summary>
            public int GetBasicHpWithoutBuff(int level, int born, int breakNum, int enhanceHp)
            {
                var breakUpRate = (float)PBSettingsV3.Fixed.GetBreakUpRateV1(Id, breakNum, BreakAbility.Hp);
                return PBSettingsV3.Fixed.GetBasicHpV1(level, born, Hp, HpUpRatio, enhanceHp, breakUpRate);
            }

            public int GetBasicAtkWithoutBuff(int level, int born, int breakNum, int enhanceAtk)
            {
                var breakUpRate = (float)PBSettingsV3.Fixed.GetBreakUpRateV1(Id, breakNum, BreakAbility.Atk);
                return PBSettingsV3.Fixed.GetBasicAtkV1(level, born, Atk, AtkUpRatio, enhanceAtk, breakUpRate);
            }
            public int GetBasicDefWithoutBuff(int level, int born, int breakNum, int enhanceDef)
            {
                var breakUpRate = (float)PBSettingsV3.Fixed.GetBreakUpRateV1(Id, breakNum, BreakAbility.Def);
                return PBSettingsV3.Fixed.GetBasicDefV1(level, born, Def, DefUpRatio, enhanceDef, breakUpRate);
            }

            /// <summary>
            /// Starts from the four per-element rates as stored and adds the break bonus only to
            /// the card's main attribute. The bonus comes from GetBreakUpRateV1 with the
            /// AttributeRate ability and an extra false argument, unlike the stat methods. It is
            /// converted with ExRateToPercent before it is added.
            /// </summary>
            public AttributeStruct GetAttributeStruct(int breakNum)
            {
                var breakUpRate = (float)PBSettingsV3.Fixed.GetBreakUpRateV1(Id, breakNum, BreakAbility.AttributeRate, false);
                AttributeStruct attribtue = new AttributeStruct(WaterRate, FireRate, WoodRate, ThunderRate);
                attribtue.AddAttribute(MainAttribute, breakUpRate.ExRateToPercent());
                return attribtue;
            }
        }


        /// <summary>
        /// 取得武將轉換新手的對應Key
        /// </summary>
        public string[] CardKyes => _keys ?? (_keys = PBSettingsV3.Card.Select(row => row.Id.ToString()).ToArray());
        /// <summary>
        /// Cache for CardKyes. The array is built once from every row of the global
        /// PBSettingsV3.Card table, with ids turned to strings, and is kept for the life of this
        /// instance, so later changes to that table are not reflected.
        /// </summary>
        private string[] _keys;


        /// <summary>
        /// 取得武將名稱的對應表
        /// </summary>
        public StringCardTable StringCard => _stringCard ?? (_stringCard = (StringCardTable)TableManager.GetTable("#card#string_card"));
        /// <summary>
        /// Cache for StringCard; the getter fetches the table by key from TableManager on first
        /// access and stores it here. A null result is not stored, so the fetch repeats, and a
        /// table of another type makes the cast throw InvalidCastException. Every other table
        /// property in this class follows this pattern.
        /// </summary>
        private StringCardTable _stringCard;

        /// <summary>
        /// Maps a name id to the card's display message and story; CardTable.Row.Name reads Msg
        /// from it.
        /// </summary>
        public class StringCardTable : TableBase<StringCardTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }

                /// <summary> msg </summary>
                [JsonName(1)] public string Msg { get; set; }

                /// <summary> story </summary>
                [JsonName(2)] public string Story { get; set; }
            }
        }

        #region #card#sep

        /// <summary>
        /// 取得武将組別資訊
        /// </summary>
        public SepTable Sep => _sep ?? (_sep = (SepTable)TableManager.GetTable("#card#sep"));
        private SepTable _sep;

        /// <summary>
        /// Group settings. Each row holds a name id plus requirement and id pairs for a hero group
        /// and an army group, and Row.Name is read from StringSep.
        /// </summary>
        public class SepTable : TableBase<SepTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }

                /// <summary> 名稱Id </summary>
                [JsonName(1)] public int NameId { get; set; }

                /// <summary> 組別名稱 </summary>
                [JsonIgnore] public string Name => PBSettingsV3.Card.StringSep[NameId]?.Name;

                /// <summary> 英雄組解放套件要求 </summary>
                [JsonName(2)] public int HeroSepCond { get; set; }

                /// <summary> 英雄組解放套件(添加規則) </summary>
                [JsonName(3)] public int HeroSepId { get; set; }

                /// <summary> 兵組解放套件要求 </summary>
                [JsonName(4)] public int ArmySepCond { get; set; }

                /// <summary> 兵組解放套件(添加規則) </summary>
                [JsonName(5)] public int ArmySepId { get; set; }
            }
        }

        #endregion #card#sep

        #region

        /// <summary>
        /// 取得武將組別名称的對應表
        /// </summary>
        public StringSepTable StringSep => _stringSep ?? (_stringSep = (StringSepTable)TableManager.GetTable("#card#string_sep"));
        private StringSepTable _stringSep;

        /// <summary>
        /// Group names, read by SepTable.Row.Name by NameId.
        /// </summary>
        public class StringSepTable : TableBase<StringSepTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }

                /// <summary> name </summary>
                [JsonName(1)] public string Name { get; set; }
            }
        }

        #endregion

        #region #card#army

        /// <summary>
        /// 取得兵種的設定表
        /// </summary>
        public ArmyTable Army => _army ?? (_army = (ArmyTable)TableManager.GetTable("#card#army"));
        private ArmyTable _army;

        /// <summary>
        /// Army unit settings. Its rows compute hero-scaled attack and defence, and the table
        /// offers group filters over the cached ArmyKyes.
        /// </summary>
        public class ArmyTable : TableBase<ArmyTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }

                /// <summary> 名稱Id </summary>
                [JsonName(1)] public int NameId { get; set; }

                /// <summary> 名稱 </summary>
                [JsonIgnore] public string Name => PBSettingsV3.Card.StringArmy[NameId]?.Name;

                /// <summary> 組別 </summary>
                [JsonName(2)] public int SepId { get; set; }

                /// <summary> 星等 </summary>
                [JsonName(3)] public int Star { get; set; }

                /// <summary> 主要屬性 </summary>
                [JsonName(4)] public int AttributeTypeId { get; set; }

                /// <summary> 卡片是否發售 </summary>
                [JsonName(5)] public bool Release { get; set; }

                /// <summary> 強化術可強化Lv最大値 </summary>
                [JsonName(6)] public int LvMax { get; set; }

                /// <summary> 心得條件 </summary>
                [JsonName(7)] public int TecCondition { get; set; }

                /// <summary> Hp </summary>
                [JsonName(8)] public int Hp { get; set; }

                /// <summary> 攻擊 </summary>
                [JsonName(9)] public int Atk { get; set; }

                /// <summary> 防禦 </summary>
                [JsonName(10)] public int Def { get; set; }

                /// <summary> 命中 </summary>
                [JsonName(11)] public int Hit { get; set; }

                /// <summary> Hp增加率 </summary>
                [JsonName(12)] public float HpUpRatio { get; set; }

                /// <summary> 攻擊力增加率 </summary>
                [JsonName(13)] public float AtkUpRatio { get; set; }

                /// <summary> 防禦力增加率 </summary>
                [JsonName(14)] public float DefUpRatio { get; set; }

                /// <summary> 命中增加率 </summary>
                [JsonName(15)] public float HitUpR { get; set; }

                /// <summary> 強化術開放記號 </summary>
                [JsonName(16)] public int BaseLv { get; set; }

                /// <summary> 圖示編號 </summary>
                [JsonName(17)] public string PicIndex { get; set; }

                /// <summary> 圖示版本編號 </summary>
                [JsonName(18)] public int PicVer { get; set; }

                /// <summary> 武將加成 ATK*Ratio+(強化術Atk) </summary>
                [JsonName(19)] public float AtkRatio { get; set; }

                /// <summary> 武將加成 DEF*Ratio+(強化術DEF) </summary>
                [JsonName(20)] public float DefRatio { get; set; }

                /// <summary> 通常攻擊 </summary>
                [JsonName(21)] public int NormalAttack { get; set; }

                /// <summary> 特性加成編號（洗髓技能）</summary>
                [JsonName(22)] public int AbilityId { get; set; }

                /// <summary>
                /// A raw cast like CardTable.Row.MainAttribute; CalculateArmyExtra compares the
                /// hero's attribute against it.
                /// </summary>
                public PlayerAttribute MainAttribute => (PlayerAttribute)AttributeTypeId;

                /// <summary>
                /// AtkByHero
                /// </summary>
                public int AtkByHero(int heroAtk, int tecId, int level, PlayerAttribute heroAttribute, PlayerSep1 heroSep)
                {
                    // Looks up the technology attack for level + BaseLv, so BaseLv shifts every
                    // level, then defers to the overload below. For example, level 3 with BaseLv 2
                    // asks ConfigTecAtk for level 5.
                    return AtkByHero(heroAtk, PBSettingsV3.Technology[tecId].ConfigTecAtk(level + BaseLv), heroAttribute, heroSep);
                }

                /// <summary>
                /// AtkByHero
                /// </summary>
                public int AtkByHero(int heroAtk, int tecAtk, PlayerAttribute heroAttribute, PlayerSep1 heroSep)
                {
                    // Example: heroAtk 1000, AtkRatio 0.5 and tecAtk 100 give 600 before the
                    // bonuses are applied.
                    float baseAtk = heroAtk * AtkRatio + tecAtk;
                    return CalculateArmyExtra(baseAtk, heroAttribute, heroSep);

                }

                /// <summary>
                /// DefByHero
                /// </summary>
                public int DefByHero(int heroDef, int tecId, int level, PlayerAttribute heroAttribute, PlayerSep1 heroSep)
                {
                    // Same as the attack overload: the technology defence is read for level +
                    // BaseLv and passed on.
                    return DefByHero(heroDef, PBSettingsV3.Technology[tecId].ConfigTecDef(level + BaseLv), heroAttribute, heroSep);
                }

                /// <summary>
                /// DefByHero
                /// </summary>
                public int DefByHero(int heroDef, int tecDef, PlayerAttribute heroAttribute, PlayerSep1 heroSep)
                {
                    // The hero's defence is scaled by DefRatio and the technology defence is added
                    // before the shared bonus step.
                    float baseAtk = heroDef * DefRatio + tecDef;
                    return CalculateArmyExtra(baseAtk, heroAttribute, heroSep);
                }

                /// <summary>
                /// 計算屬性及組別的額外加成
                /// </summary>
                private int CalculateArmyExtra(float baseAtk, PlayerAttribute heroAttribute, PlayerSep1 heroSep)
                {
                    // Each bonus applies only on an exact match and is the Fixed value divided by
                    // 100, as a fraction. When neither matches, the base value passes through
                    // unchanged apart from ExCeiling.
                    float attrResult = heroAttribute == MainAttribute ?
                        PBSettingsV3.Fixed[2305].Value * 0.01f : 0; // 相同主屬性分角色攻擊力效果
                    // The group match compares the enum's integer value with this unit's SepId
                    // column.
                    float sepResult = (int)heroSep == SepId ?
                        PBSettingsV3.Fixed[2306].Value * 0.01f : 0; // 相同組別分角色攻擊力效果

                    // The two fractions add rather than multiply: with a base of 600 and values 50
                    // and 25, both matching, 600 * (1 + 0.5 + 0.25) = 1050.
                    return (baseAtk * (1 + attrResult + sepResult)).ExCeiling();
                }
            }

            /// <summary>
            /// Returns the ids of army rows whose SepId equals the group's integer value and whose
            /// Star equals star, in ArmyKyes order, or an empty list if none match.
            /// </summary>
            public List<int> GetListBySep1(PlayerSep1 sep, int star)
            {
                var list = new List<int>();
                foreach (var i in ArmyKyes)
                {
                    // ArmyKyes holds ids as strings, so each one is parsed back to int before
                    // indexing this table.
                    var id = Convert.ToInt32(i);
                    if (this[id].SepId == (int)sep && this[id].Star == star)
                    {
                        list.Add(id);
                    }
                }
                return list;
            }

            /// <summary>
            /// Built once from every row of the global PBSettingsV3.Card.Army table and cached in
            /// _keys below. Both filters iterate this array rather than this instance's own rows.
            /// </summary>
            public string[] ArmyKyes => _keys ?? (_keys = PBSettingsV3.Card.Army.Select(row => row.Id.ToString()).ToArray());
            private string[] _keys;

            /// <summary>
            /// Like GetListBySep1 without the star filter: every army id in the group, in ArmyKyes
            /// order.
            /// </summary>
            public List<int> GetSepKeys(PlayerSep1 sep)
            {
                List<int> ids = new List<int>();

                foreach (var i in ArmyKyes)
                {
                    int id = Convert.ToInt32(i);
                    if (this[id].SepId == (int)sep)
                    {
                        ids.Add(id);
                    }
                }
                return ids;
            }

        }

        #endregion

        #region

        /// <summary>
        /// 取得兵種名稱的對應表
        /// </summary>
        public StringArmyTable StringArmy => _stringArmy ?? (_stringArmy = (StringArmyTable)TableManager.GetTable("#card#string_army"));
        private StringArmyTable _stringArmy;

        /// <summary>
        /// Army unit names; ArmyTable.Row.Name reads Name from here by NameId.
        /// </summary>
        public class StringArmyTable : TableBase<StringArmyTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }

                /// <summary> 名稱 </summary>
                [JsonName(1)] public string Name { get; set; }
            }
        }

        #endregion

        #region #card#weapon

        /// <summary>
        /// 取得武將兵装的設定表
        /// </summary>
        public WeaponTable Weapon => _weapon ?? (_weapon = (WeaponTable)TableManager.GetTable("#card#weapon"));
        private WeaponTable _weapon;

        /// <summary>
        /// Weapon settings. Rows hold only data columns, and the display name is resolved through
        /// StringWeapon by NameId.
        /// </summary>
        public class WeaponTable : TableBase<WeaponTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }

                /// <summary> 名稱Id </summary>
                [JsonName(1)] public int NameId { get; set; }

                /// <summary> 名稱 </summary>
                [JsonIgnore] public string Name => PBSettingsV3.Card.StringWeapon[NameId]?.Name;

                /// <summary> 裝備形狀 1:1*1  5:5*1  10:2格2回合</summary>
                [JsonName(2)] public int ShapeId { get; set; }

                /// <summary> 裝備時武將可運用格數 </summary>
                [JsonName(3)] public int Center { get; set; }

                /// <summary> 技能每回合的Cd </summary>
                [JsonName(4)] public int CdTime { get; set; }

                /// <summary> Hp </summary>
                [JsonName(5)] public int Hp { get; set; }

                /// <summary> 攻撃力 </summary>
                [JsonName(6)] public int Atk { get; set; }

                /// <summary> 防御 </summary>
                [JsonName(7)] public int Def { get; set; }

                /// <summary> 命中 </summary>
                [JsonName(8)] public int Hit { get; set; }

                /// <summary> Hp加成 </summary>
                [JsonName(9)] public float HpUpRatio { get; set; }

                /// <summary> 攻撃力加成 </summary>
                [JsonName(10)] public float AtkUpRatio { get; set; }

                /// <summary> 防御加成 </summary>
                [JsonName(11)] public float DefUpRatio { get; set; }

                /// <summary> 對兵種攻擊有追加攻撃 </summary>
                [JsonName(12)] public float ExtraAtk { get; set; }

                /// <summary> 對兵種守備有追加攻撃 </summary>
                [JsonName(13)] public float ExtraDef { get; set; }

                /// <summary> 圖示編號 </summary>
                [JsonName(14)] public string PicIndex { get; set; }

                /// <summary> 圖示版本編號 </summary>
                [JsonName(15)] public int PicVer { get; set; }

                /// <summary> 通常攻擊 </summary>
                [JsonName(16)] public int NormalAttack { get; set; }

                /// <summary> 特性加成編號（洗髓技能）</summary>
                [JsonName(17)] public int AbilityId { get; set; }
            }
        }

        #endregion #card#weapon

        #region #card#string_weapon

        /// <summary>
        /// 取得武將兵装名稱的對應表
        /// </summary>
        public StringWeaponTable StringWeapon => _stringWeapon ?? (_stringWeapon = (StringWeaponTable)TableManager.GetTable("#card#string_weapon"));
        private StringWeaponTable _stringWeapon;

        /// <summary>
        /// Besides the name, each row carries the weapon's ability text in Ability.
        /// </summary>
        public class StringWeaponTable : TableBase<StringWeaponTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }

                /// <summary> 名稱 </summary>
                [JsonName(1)] public string Name { get; set; }

                /// <summary> 装備技能名 </summary>
                [JsonName(2)] public string Ability { get; set; }
            }
        }

        #endregion

        #region #card#building

        /// <summary>
        /// 取得武將防護塔的設定表
        /// </summary>
        public BuildingTable Building => _building ?? (_building = (BuildingTable)TableManager.GetTable("#card#building"));
        private BuildingTable _building;

        /// <summary>
        /// Building settings. Each row links a name id, a defence action id and icon data, and Name
        /// is resolved through StringBuilding.
        /// </summary>
        public class BuildingTable : TableBase<BuildingTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }

                /// <summary> 名稱Id </summary>
                [JsonName(1)] public int NameId { get; set; }

                /// <summary> 名稱 </summary>
                [JsonIgnore] public string Name => PBSettingsV3.Card.StringBuilding[NameId]?.Name;

                /// <summary> 防御行動 </summary>
                [JsonName(2)] public int DefAId { get; set; }

                /// <summary> 圖示編號 </summary>
                [JsonName(3)] public string PicIndex { get; set; }

                /// <summary> 圖示版本編號 </summary>
                [JsonName(4)] public int PicVer { get; set; }
            }
        }

        #endregion #card#building

        #region #card#string_building

        /// <summary>
        /// 取得武將防守名稱的對應表
        /// </summary>
        public StringBuildingTable StringBuilding => _stringBuilding ?? (_stringBuilding = (StringBuildingTable)TableManager.GetTable("#card#string_building"));
        private StringBuildingTable _stringBuilding;

        /// <summary>
        /// Building names, read by BuildingTable.Row.Name through the global PBSettingsV3.Card
        /// instance.
        /// </summary>
        public class StringBuildingTable : TableBase<StringBuildingTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }

                /// <summary> 名稱 </summary>
                [JsonName(1)] public string Name { get; set; }
            }
        }


        #endregion
    }
}
