/*
 * Read-only player data for another player, built from raw player Json plus optional buffs. The
 * constructors also set army step and level. Lock always reads false, and its setter does nothing.
 * Buffs feed GetBuff and BuffStr, and PlayerArmy builds a ThirdNewArmy from the tec id, step,
 * level and buffs.
 */
using System.Collections.Generic;
using Common.Data;
using Common.MaterialItem;
using Engine.Resource;

namespace Common.Players
{
    /// <summary>
    /// 只能取得資料，但不能存檔修改的內容的資料區
    /// </summary>
    public class ThirdPersonDB : PlayerDB
    {
        /// <summary>
        /// May be null, and every reader checks for that; each entry is cast to BuffItemDB, so
        /// non-buff items would throw there.
        /// </summary>
        private IResourceItem[] _buffs;

        public ThirdPersonDB(string pid, Json datas, IResourceItem[] buffs = null)
            : base(pid, datas)
        {
            _buffs = buffs;
            // This constructor gets no tec data, so step and level default to 1.
            ArmyStep = 1;
            ArmyLevel = 1;
        }

        /// <summary>
        /// Expects [playerData, [step, level], buffs]; the player id is left empty.
        /// </summary>
        public ThirdPersonDB(Json playerBasicData)
            : base(string.Empty, playerBasicData[0])
        {
            var tec = playerBasicData[1];
            int armyStep = tec[0];
            int armyLevel = tec[1];

            var buff = playerBasicData[2];
            // When buff is false under Json's ! operator, no buffs are kept.
            IResourceItem[] buffs = !buff ? null : ResourceManager.GetResoureItemsFromServer(buff);

            _buffs = buffs;
            ArmyStep = armyStep;
            ArmyLevel = armyLevel;
        }

        public ThirdPersonDB(Json playerDatas, Json allBuffs, Json allTecData)
            : base(string.Empty, playerDatas)
        {
            _buffs = !allBuffs
                         ? null
                         : ResourceManager.GetResoureItemsFromServer(allBuffs);

            // Element 9 of the player data holds the tec id, which the loop matches against
            // element 0 of each allTecData entry.
            int tec = playerDatas[9];
            // jsonObject[0] = tecId, jsonObject[1] = step, jsonObject[2] = level
            Dictionary<int, Json> tecs = new Dictionary<int, Json>();
            // Keeps this empty Json if no entry matches, and step and level are then read from it.
            Json tecItem = new Json();
            foreach(var tecData in allTecData)
            {
                var item = tecData.Value;
                if (tec == item[0].to_i())
                {
                    tecItem = item;
                    break;
                }
            }
            ArmyStep = tecItem[1].to_i();
            ArmyLevel = tecItem[2].to_i();
        }

        public int ArmyStep { get; private set; }               // 目前armyStep

        public int ArmyLevel { get; private set; }              // 目前armyLevel

        public override bool Lock
        {
            get { return false; }
            set { }
        }

        /// <summary>是否需要顯示鎖定功能 </summary>
        public override bool WithLockFunc
        {
            get { return false; }
        }

        /// <summary>
        /// 技能加成Str（不包括基礎值）
        /// </summary>
        public override string BuffStr
        {
            get
            {
                // Concatenates each buff's text for this player in array order; gives an empty
                // string when there are no buffs.
                string str = string.Empty;
                if(_buffs != null)
                {
                    for(int i=0,length=_buffs.Length;i<length;++i)
                    {
                        var buff = (BuffItemDB)_buffs[i];
                        str += buff.GetHeroBuffStr(this);
                    }
                }

                return str;
            }
        }

        /// <summary>
        /// Returns pointBase plus every buff's contribution for the given hero, e.g. base 100 with
        /// buffs adding 10 and 5 gives 115; without buffs pointBase is returned unchanged.
        /// </summary>
        protected override int GetBuff(PlayerDB hero, PlayerAbility type, int pointBase)
        {
            //buff增強
            if(_buffs != null)
            {
                int point = 0;

                for(int i=0,length = _buffs.Length;i<length;++i)
                {
                    var buff = (BuffItemDB)_buffs[i];
                    point += buff.GetHeroBuff(hero, type, pointBase);
                }
                return point + pointBase;
            }

            return pointBase;
        }

        #region 對外功能

        public int ArmyTecID { get { return DBData.Tec; } }

        public override PlayerNewArmy PlayerArmy()
        {
            // Builds a new army object on every call, carrying this player's buffs.
            return new ThirdNewArmy(ArmyTecID, ArmyStep, ArmyLevel, _buffs);
        }

        #endregion
    }
}
