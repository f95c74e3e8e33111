/*
 * Wraps one stored hero record. The constructors split a Json record into an id and a
 * PlayerDBData, and most properties then read straight from DBData. Hp, Atk and Def take the
 * unbuffed base values from PlayerBase and pass them through GetBuff, which hands them with this
 * hero to BuffData, so callers see the buffed stat. Lock and PlayerTecID write back into the same
 * DBData, and PlayerArmy builds the army from its current Tec value.
 */
using Common.Settings;
using Common.Settings.TablesV3;

using static Common.Data.PBDatas;

namespace Common.Players
{

    public class PlayerDB : PlayerBase
    {
        private string _playerId;
        /// <summary>
        /// Expects db[1] to be a pair of the player id and the hero data. The base constructor
        /// reads db[1][1][0], which is the same first element that the other constructor reads as
        /// data[0].
        /// </summary>
        public PlayerDB(Json db)
            : base((int)db[1][1][0])
        {
            Json heroDb = db[1];
            _playerId = heroDb[0].StringValue;
            DBData = new PlayerDBData(heroDb[1]);
        }

        public PlayerDB(string playerId, Json data)
            : base((int)data[0])
        {
            _playerId = playerId;
            DBData = new PlayerDBData(data);
        }

        public PlayerDBData DBData
        {
            get;
            protected set;
        }

        /// <summary>
        /// Each stored hero record counts as exactly one item.
        /// </summary>
        public override int Count { get { return 1; } }
        public override void AddToResource()
        {
            PlayerData.AddPlayer(this);
        }

        /// <summary>
        /// 當前使用哪個兵種
        /// </summary>
        /// <returns></returns>
        public override PlayerNewArmy PlayerArmy()
        {
            // Uses the single-id constructor, so the step and level come from PlayerData's lookup
            // for that technology id, not from this hero.
            return new PlayerNewArmy(DBData.Tec);
        }

        public override string PlayerId { get { return _playerId; } }

        public override int PlayerTecID
        {
            get { return DBData.Tec; }
            set { DBData.Tec = value; }
        }
        public override bool Lock
        {
            set { DBData.Lock = value; }
            get { return DBData.Lock; }
        }
        public override int Hp
        {
            get
            {
                int hp = GetBuff(this, PlayerAbility.Hp, BasicHPWithoutBuff);
                return hp;
            }
        }

        public override int EnhanceHp
        {
            get { return DBData.EnhanceHp; }
        }
        public override int Atk
        {
            get
            {
                int atk = GetBuff(this, PlayerAbility.Atk, BasicAtkWithoutBuff);
                return atk;
            }
        }
        public override int EnhanceAtk
        {
            get { return DBData.EnhanceAtk; }
        }
        public override int Def
        {
            get
            {
                int def = GetBuff(this, PlayerAbility.Def, BasicDefWithoutBuff);
                return def;
            }
        }
        public override int EnhanceDef
        {
            get
            {
                return DBData.EnhanceDef;
            }
        }

        /// <summary>
        /// Virtual hook; the base version lets BuffData apply the hero buffs to pointBase and
        /// return the buffed value.
        /// </summary>
        protected virtual int GetBuff(PlayerDB hero, PlayerAbility type, int pointBase)
        {
            return BuffData.GetHeroeBuff(hero, type, pointBase);
        }

        public override int Level
        {
            get { return DBData.Level; }
        }
        public override int Born
        {
            get { return DBData.Born; }
        }
        public override int Break
        {
            get { return DBData.Break; }
        }
        public override int AWAKE { get{ return DBData.Awake; } }
        public int EvolutionBase
        {
            get { return  DBData.Evo; }
        }
        public int Exp
        {
            // Derived from the level table using Born and Level, rather than stored in DBData.
            get { return PBSettingsV3.Level.GetExp(Born, Level); }
        }
        //玩家所有buff
        public override string BuffStr
        {
            get
            {
                string buffstr = BuffData.GetHeroBuffStr(this);
                return buffstr;
            }
        }
        public override bool WithLockFunc { get { return true; } }
    }
}
