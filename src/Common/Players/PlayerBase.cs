/*
 * Wraps a card's settings row for display and stat calculation. The card row is fetched once by
 * TableId and cached, and nearly every property reads from it or from a skill table indexed by one
 * of its ids. The awake value kept here is combined with the inherited Break through
 * PlayerAwakeMethod to decide the awake-dependent deputy grid and skill gas. Final HP, attack and
 * defence come from the row's growth methods, fed with the inherited Level, Born, Break and
 * enhance values. TotalAbility scales those results against the configured base stats by
 * Fixed-table multipliers, and the card prefabs are loaded through ResourcePool with the card
 * itself as their data source.
 */
using Battle;
using Battle.Data;
using Common.Settings;
using Common.Settings.TablesV3;
using Common.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary> 玩家卡片 </summary>
namespace Common.Players
{
    /// <summary> 玩家資料 </summary>
    /// <remarks> 2015/9/25 下午 5:29:17 </remarks>
    public class PlayerBase : PlayerArmyBase
    {
        /// <summary>
        /// Returned by AWAKE. Only the five-argument constructor sets it, so cards built any other
        /// way report an awake value of 0.
        /// </summary>
        private int _awake;

        /// <summary> 建構卡牌基礎 </summary>
        public PlayerBase(int configID) : base(configID)
        {
        }

        /// <summary> 建構卡牌基礎 </summary>
        public PlayerBase(int configID, int born, int level, int breakNum)
            : base(configID, born, level, breakNum)
        {

        }

        /// <summary> 建構卡牌基礎 </summary>
        public PlayerBase(int configID, int born, int level, int breakNum, int awake)
            : base(configID, born, level, breakNum)
        {
            _awake = awake;
        }

        /// <summary> 以JSON建構卡牌基礎 </summary>
        /// <param name="data">
        /// 玩家資料
        /// [
        ///     1. 代表的例
        ///     [ 
        ///         0. 代表的卡牌 
        ///         1. 張數
        ///     ]
        /// ]
        /// </param>
        public PlayerBase(Json data) : this(data[1][0].IntValue)
        {
            // data[1][0] is the card id handed to the single-id constructor, and data[1][1]
            // becomes Count. For example, [x, [1001, 3]] builds card 1001 with Count 3.
            Count = (int)data[1][1];
        }

        /// <summary> 能力資料 </summary>
        public override Common.Settings.TablesV3.SkillTable.AtkATable.Row AbilityRow
        {
            get
            {
                // Reads the ability id from the army row built by PlayerArmy(). If that returns
                // null, row 0 of the AtkA table is used instead.
                var playerArmy = PlayerArmy();
                return playerArmy != null
                    ? PBSettingsV3.Skill.AtkA[playerArmy.ArmyTableRow.AbilityId]
                    : PBSettingsV3.Skill.AtkA[0];
            }
        }

        /// <summary> 卡片資料(用這個) </summary>
        Common.Settings.TablesV3.CardTable.Row _cardTableRow;
        /// <summary>
        /// Loads the card row lazily by TableId on first access and caches it. Nothing in this
        /// class clears the cache, so every later property reads the same row.
        /// </summary>
        Common.Settings.TablesV3.CardTable.Row CardTableRow
        {
            get
            {
                if (this._cardTableRow == null)
                {
                    this._cardTableRow = PBSettingsV3.Card[this.TableId];
                }
                return this._cardTableRow;
            }
        }

        /// <summary> 卡片 - 獨有技能 資料 </summary>
        protected Common.Settings.TablesV3.SkillTable.AtkATable.Row ChRow
        {
            get
            {
                // The deputy skill row is looked up in the AtkA table by the row's ChIdG1.
                return PBSettingsV3.Skill.AtkA[this.CardTableRow.ChIdG1];
            }
        }

        /// <summary> 卡片 - 攻擊技能 資料 </summary>
        protected Common.Settings.TablesV3.SkillTable.AtkSTable.Row AtkSkillRow
        {
            get
            {
                return PBSettingsV3.Skill.AtkS[this.CardTableRow.SIdG1];
            }
        }

        /// <summary> 突破系統 需求材料 </summary>
        public virtual Json ConfigBreak
        {
            // Looks the card table up again by CardId (the cached row's Id) instead of using the
            // cached row. PlayerBreakInfo indexes this per break step as [kind, value] pairs and
            // checks it against Count.
            get { return PBSettingsV3.Card[this.CardId].BreakData; }
        }

        /// <summary> 資源類型 </summary>
        public override ResourceItemType ResourceType
        {
            get { return ResourceItemType.CARD; }
        }

        /// <summary>
        /// 將自己加入按鈕集合 這個不實做
        /// </summary>
        public override void AddToResource()
        {
            // This type cannot be added as a resource, so the call always throws
            // NotSupportedException.
            throw new NotSupportedException("卡片基礎資料無法加入結構中!");
        }

        /// <summary> 加入Icon圖片 </summary>
        public override GameObject AddIconObj(GameObject parent, object[] param = null)
        {
            return base.AddIconObj(parent, param);
        }

        /// <summary> 加入小卡資源 </summary>
        public override GameObject AddSmallCardObj(GameObject parent, object[] param = null)
        {
            // The pool instantiates the small card prefab under parent and passes this card and
            // param to it. Only the GameObject is returned.
            var result = ResourcePool.Instance.Load(parent, "prefabs/ResourceItem/SmallCard/PlayerSmallCardV2", this, param);
            return result.gameObject;
        }
        /// <summary> 加入大卡資源 </summary>
        public GameObject AddBigCardObj(GameObject parent, bool isShowDefance, Action whenClose = null)
        {
            // Casting null to object[] selects the overload below, which already calls
            // SetSkill(false). SetSkill is then called again with isShowDefance, so the caller's
            // choice wins. The close callback is assigned only when one is given, leaving any
            // existing handler otherwise.
            GameObject result = AddBigCardObj(parent, (object[])null);
            PlayerBigCardV2 script = result.GetComponent<PlayerBigCardV2>();
            script.SetSkill(isShowDefance);
            if (whenClose != null) script.WhenCloseEvent = whenClose;

            return result;
        }
        /// <summary> 加入大卡資源 </summary>
        public override GameObject AddBigCardObj(GameObject parent, object[] param = null)
        {
            var pool = ResourcePool.Instance;
            // Loads the big card prefab with this card as data. SetSkill(false) is applied by
            // default before the GameObject is returned.
            var result = pool.Load(parent, "prefabs/ResourceItem/BigCard/PlayerBigCardV2", this, param);
            PlayerBigCardV2 script = result.GetComponent<PlayerBigCardV2>();
            script.SetSkill(false);
            return result.gameObject;
        }

        /// <summary> 卡片名稱 </summary>
        public override string Name
        {
            get { return this.CardTableRow.Name; }
        }

        /// <summary> 玩家種類 </summary>
        public override PlayerKind Kind
        {
            get { return (PlayerKind)this.CardTableRow.KindId; }
        }

        /// <summary> 星數 </summary>
        public override int Star
        {
            get { return CardTableRow.Star; }
        }

        /// <summary> 獸人 </summary>
        public bool Mirror
        {
            get { return CardTableRow.Mirror; }
        }

        /// <summary> 未發佈 </summary>
        public bool Release
        {
            get { return CardTableRow.Release; }
        }

        /// <summary> 玩家類別 </summary>
        public override PlayerSep1 Sep
        {
            get { return (PlayerSep1)this.CardTableRow.SepId; }
        }

        /// <summary> 副官格子 </summary>
        public int ChGrid
        {
            // The deputy grid count depends on whether awake stage 1 is reached.
            get { return GetChGrid(AwakeStatus(1)); }
        }

        public int GetChGrid(bool isAwake)
        {
            return this.CardTableRow.GetChGridByBorn(isAwake);
        }

        /// <summary> 副官名稱 </summary>
        public string ChName
        {
            get { return ChRow.Name; }
        }

        /// <summary> 副官種類 </summary>
        public string ChKindName
        {
            get { return this.ChRow.Kind; }
        }

        /// <summary> 副官描述 </summary>
        public string ChDescription
        {
            get { return this.ChRow.Description; }
        }

        /// <summary> 副官技能 </summary>
        public IList<SkillDataStruct> GetChs()
        {
            return ChRow.GetStructs();
        }

        /// <summary> 攻擊技能所需氣槽數 </summary>
        public int SkillNeedGas
        {
            get
            {
                // The gas needed for the attack skill depends on whether awake stage 3 is reached.
                return GetSkillNeedGas(AwakeStatus(3));
            }
        }

        public int GetSkillNeedGas(bool isAwake)
        {
            return this.CardTableRow.GetSkillGasByAwake(isAwake);
        }

        // 20151124 策劃說初始狀態下，攻擊技只會有一個
        public string AtkSkillName
        {
            get
            {
                // A missing attack skill row yields an empty string rather than an exception. The
                // same rule applies to the description below.
                if (AtkSkillRow == null) return string.Empty;
                return this.AtkSkillRow.Name;
            }
        }

        public string AtkSkillDescription
        {
            get
            {
                if (AtkSkillRow == null) return string.Empty;
                return this.AtkSkillRow.Description;
            }
        }

        public string AtkSkillAwakeName(bool showAwake = false)
        {
            return AtkSkillRow.Name;
        }

        public string AtkSkillAwakeDescription(bool showAwake = false)
        {
            return AtkSkillRow.Description;
        }

        /// <summary> 防禦能力名稱 </summary>
        public string DefAbilityName
        {
            get 
            { 
                //2017/5/10 現在會有沒有防禦力的卡。
                if (CardTableRow.MaxDefA > 0)
                {
                    // Only cards whose MaxDefA is above zero have a defence ability. Its name
                    // comes from the DefA entry at DefAId(1); other cards get an empty string.
                    return PBSettingsV3.Skill.DefA[this.CardTableRow.DefAId(1)].Name;
                }
                return string.Empty;
            }
        }

        /// <summary> 防禦能力描述 </summary>
        public string DefAbilityDescription
        {
            get 
            {
                if (CardTableRow.MaxDefA > 0)
                {
                    return PBSettingsV3.Skill.DefA[this.CardTableRow.DefAId(1)].Description;
                }
                return string.Empty;
            }
        }

        /// <summary> 防禦技能名稱 </summary>
        public string DefSkillName
        {
            get
            {
                //2017/5/10 現在會有沒有肉墊技能的卡。
                if (CardTableRow.MaxDefS > 0)
                {
                    // Same rule for the defence skill: it exists only when MaxDefS is above zero,
                    // and it is read from DefS at DefSId(1).
                    return PBSettingsV3.Skill.DefS[this.CardTableRow.DefSId(1)].Name;
                }

                return string.Empty;
            }
        }

        /// <summary> 防禦技能描述 </summary>
        public string DefSkillDescription
        {
            get 
            { 
                //2017/5/10 現在會有沒有肉墊技能的卡。
                if (CardTableRow.MaxDefS > 0)
                {
                    return PBSettingsV3.Skill.DefS[this.CardTableRow.DefSId(1)].Description;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// 卡片兵力
        /// </summary> 
        public virtual PlayerNewArmy PlayerArmy()
        {
            // Builds a new army object on every call from PlayerTecID, with both remaining
            // arguments fixed at 1. AbilityRow calls this each time it is read.
            return new PlayerNewArmy(this.PlayerTecID, 1, 1);
        }

        /// <summary> 玩家id  </summary>
        public virtual string PlayerId
        {
            get { return string.Empty; }
        }

        /// <summary> 玩家科技id  </summary>
        public virtual int PlayerTecID
        {
            // Attribute times 1000 plus Sep. For example, attribute 2 and class 3 give 2003. The
            // setter discards any value.
            get { return (int)Attribute * 1000 + (int)Sep; }
            set { }
        }

        /// <summary> 覺醒 </summary>
        public virtual int AWAKE
        {
            get { return _awake; }
        }

        /// <summary> 覺醒狀態 </summary>
        public bool AwakeStatus(int index)
        {
            // The index picks the awake stage being tested: this class uses 1 for the deputy grid
            // and 3 for skill gas. The result is worked out from AWAKE and Break.
            return PlayerAwakeMethod.AwakeStatus(index, AWAKE, Break);
        }

        /// <summary> 已覺醒幾段 </summary>
        public int AwakeStep
        {
            // The number of awake stages reached, worked out from Star, AWAKE and Break.
            get { return PlayerAwakeMethod.AwakeStep(this.Star, this.AWAKE, Break); }
        }

        /// <summary> 取得級距 </summary>
        public bool IsAwake(int oldStar, int newStar)
        {
            // Returns true only when newStar falls in a higher star band than oldStar. Going from
            // 2 to 3 moves from band 1 to band 2 and returns true; going from 3 to 4 stays in band
            // 2 and returns false.
            int start = GetRange(oldStar);
            int end = GetRange(newStar);
            return end > start;
        }

        /// <summary>
        /// Maps a star count to a band: 5 and above gives 3, 3 to 4 gives 2, 1 to 2 gives 1, and
        /// below 1 gives 0.
        /// </summary>
        private int GetRange(int nStar)
        {
            int[] conditions = { 1, 3, 5 };
            for (var i = 0; i < conditions.Length; i++)
            {
                if (nStar >= 5) return 3;
                if (nStar >= 3) return 2;
                if (nStar >= 1) return 1;
            }
            return 0;
        }

        /// <summary> 卡片ID </summary>
        public int CardId
        {
            get { return this.CardTableRow.Id; }
        }

        public int CardOId
        {
            get { return this.CardTableRow.OId; }
        }

        #region StatusData (狀態)
        /// <summary> 主屬性資料 </summary>
        public override PlayerAttribute Attribute
        {
            get { return CardTableRow.MainAttribute; }
        }

        /// <summary> 主屬性生命</summary>
        public override int ConfigHp
        {
            get { return CardTableRow.Hp; }
        }

        /// <summary> 現在生命 = 基礎生命 + 裝備生命 </summary>
        public override int Hp
        {
            // The current value is the growth result for level, born and break plus enhancement,
            // with no buffs. Atk and Def follow the same pattern.
            get { return BasicHPWithoutBuff; }
        }

        /// <summary> 主屬性攻擊 </summary>
        public override int ConfigAtk
        {
            get { return CardTableRow.Atk; }
        }

        /// <summary> 現在攻擊 = 基礎攻擊 + 裝備攻擊 </summary>
        public override int Atk
        {
            get { return BasicAtkWithoutBuff; }
        }

        /// <summary> 主屬性防禦 </summary>
        public override int ConfigDef
        {
            get { return CardTableRow.Def; }
        }

        /// <summary> 現在防禦 = 基礎防禦 + 裝備防禦 </summary>
        public override int Def
        {
            get { return BasicDefWithoutBuff; }
        }
        #endregion StatusData

        #region PlayerInfo Status (卡片資訊狀態)
        /// <summary> 攻擊技能Tec </summary>
        public override int NormalAttackId
        {
            // The normal attack's action id is read from the AtkS entry named by the row's
            // NormalAttack, at ActionId(1).
            get { return PBSettingsV3.Skill.AtkS[CardTableRow.NormalAttack].ActionId(1);}
        }

        /// <summary> 卡片資料面板(Player) 介紹(故事) </summary>
        public string Story
        {
            // The story text lives in the separate StringCard table, keyed by the row's NameId
            // rather than the card id.
            get { return PBSettingsV3.Card.StringCard[CardTableRow.NameId].Story; }
        }

        /// <summary> 覺醒加成 </summary>
        public int AwakeRateUp
        {
            // Reads the Fixed entry at 2622 + Star and truncates it to int. For example, Star 4
            // reads entry 2626.
            get { return (int)PBSettingsV3.Fixed[2622 + Star].Value; }
        }
        #endregion PlayerInfo Status

        #region 狀態
        /// <summary> 現在生命 = 基礎生命 + 裝備生命 </summary>
        public int BasicHPWithoutBuff
        {
            // Level, Born, Break and EnhanceHp come from the base class. The row applies its own
            // growth formula to them.
            get { return CardTableRow.GetBasicHpWithoutBuff(Level, Born, Break, EnhanceHp); }
        }

        /// <summary> 現在攻擊 = 基礎攻擊 + 裝備攻擊 </summary>
        public int BasicAtkWithoutBuff
        {
            get { return CardTableRow.GetBasicAtkWithoutBuff(Level, Born, Break, EnhanceAtk); }
        }

        /// <summary> 現在防禦 = 基礎防禦 + 裝備防禦 </summary>
        public int BasicDefWithoutBuff
        {
            get { return CardTableRow.GetBasicDefWithoutBuff(Level, Born, Break, EnhanceDef); }
        }

        /// <summary> 五大屬性攻擊加成倍率資訊 </summary>
        public AttributeStruct GetAttributeRate()
        {
            // The per-attribute attack rates depend only on the current Break.
            return CardTableRow.GetAttributeStruct(Break);
        }

        /// <summary> 進化倍率 </summary>
        public double GradeUp
        {
            get { return CardTableRow.Gradeup; }
        }

        /// <summary> 販賣金額 </summary>
        public int SellMoney
        {
            get { return CardTableRow.SellMoney; }
        }

        /// <summary> 玩家戰力 </summary>
        public virtual int TotalAbility
        {
            get
            {
                // Multiplies three Fixed values: one constant entry, one chosen by Star (4020 +
                // Star) and one chosen by Break (4030 + Break). The product is scaled by the ratio
                // of current to configured stat sums. For example, a product of 100 with current
                // stats at 1.5 times the configured sum gives 150.
                var kB = PBSettingsV3.Fixed[4001].Value;
                var short_kEi_kC = PBSettingsV3.Fixed[4020 + Star].Value;
                var short_kH_kEii = PBSettingsV3.Fixed[4030 + Break].Value;
                double a = ConfigAtk + ConfigHp + ConfigDef;
                double b = (Atk + Def + Hp);

                var player_mul = kB * short_kEi_kC * short_kH_kEii;
                var atk_def_hp_rate = b / a;
                // The product is narrowed to float before rounding up, so the final ceiling works
                // on float precision.
                var float_atk_bonuse = (float)(player_mul * atk_def_hp_rate) * 1.0f;

                //最後要無條件進位
                int int_atk_bonuse = FloatExtension.ExCeiling(float_atk_bonuse);

                return int_atk_bonuse;
            }
        }
        #endregion 狀態

        #region CTF
        /// <summary> 頭的位置 </summary>
        public Vector2 HeadPosition
        {
            get
            {
                // Logs the raw head-position string, then parses it as a JSON array [x, y]. A new
                // Vector2 is parsed on every access.
                DebugEx.Log(CardTableRow.HeadPosition);
                var json = Json.Parse((string)CardTableRow.HeadPosition);
                var position = new Vector2((float)json[0], (float)json[1]);
                return position;
            }
        }

        /// <summary> 拼圖數 </summary>
        public int PlayerJigsaw
        {
            get { return this.CardTableRow.Jigsaw; }
        }

        /// <summary> 軍演加成倍率 </summary>
        public int OfficeRatio
        {
            get { return CardTableRow.OfficeRatio; }
        }

        /// <summary> 狀態 </summary>
        public virtual string BuffStr
        {
            get { return string.Empty; }
        }
        #endregion CTF

        /// <summary> 是否有鎖功能 </summary>
        public virtual bool WithLockFunc
        {
            // By default there is no lock feature: Lock always reads false, and its setter
            // discards the value.
            get { return false; }
        }

        /// <summary> 鎖 </summary>
        public virtual bool Lock
        {
            get { return false; }
            set { }
        }

        #region 合成相關

        /// <summary> 重複HOT用 </summary>
        public int HeroChipMax
        {
            get { return CardTableRow.HeroChipMax; }
        }

        /// <summary> 重複COMMON用 </summary>
        public int CommonChipMax
        {
            get { return CardTableRow.CommonChipMax; }
        }

        #endregion
        /// <summary> 是否可動 </summary>
        public bool Motion
        {
            get { return CardTableRow.Motion; }
        }

        /// <summary> 培養的總經驗值 </summary>
        public double TotalEnhanceExp()
        {
            // Sums the experience needed to reach the maximum level of every born stage below the
            // current one. For Born 3 it adds GetExp(1, max level of born 1) and GetExp(2, max
            // level of born 2). A Born of 1 or less returns 0.
            var born = Born;
            double result = 0;
            for (int i = 1; i < born; i++)
            {
                var MaxBornLevel = PBSettingsV3.Fixed.GetMaxBornLevel(i);
                result += PBSettingsV3.Level.GetExp(i, MaxBornLevel);
            }
            return result;
        }
    }
}
