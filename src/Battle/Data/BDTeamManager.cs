/*
 * Builds the player's side of a battle from JSON. Each hero entry in "h" is paired with the army
 * entry in "a" keyed by its tech id, an optional friend hero comes from "f", and a BDUser is then
 * built over the hero dictionary. Heroes and armies share the same integer key, assigned in
 * insertion order, so GetHero(n) and GetArmy(n) return a matching pair. GetAllData combines
 * heroes, armies and the user as BDModel entries so open actions can run on all of them.
 */
using System.Collections.Generic;
using UniLinq;
using UnityEngine;
using Common.Settings;

namespace Battle.Data
{
    /// <summary>
    /// BD隊伍管理器
    /// </summary>
    public class BDTeamManager
    {
        public BDUser UserData { get; protected set; }

        //---

        /// <summary>
        /// 存放每個英雄的資訊
        /// </summary>
        protected Dictionary<int, BDHero> _heroDatas;

        /// <summary>
        /// 存放每個部隊的資訊
        /// </summary>
        protected Dictionary<int, BDArmy> _armyDatas;

        //--

        /// <summary>
        /// 建構子
        /// </summary>
        /// <param name="data"></param>
        public BDTeamManager(Json data)
        {
            // UserData stays null until ParseTeam finishes, because BDUser needs the completed
            // hero dictionary.
            UserData = null;
            _heroDatas = new Dictionary<int, BDHero>();
            _armyDatas = new Dictionary<int, BDArmy>();
            ParseTeam(data);
        }

        /// <summary>
        /// 取得單一英雄
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        public BDHero GetHero(int order)
        {
            // Throws KeyNotFoundException for an unknown order; there is no null fallback.
            return _heroDatas[order];
        }

        /// <summary>
        /// 取得英雄的ID
        /// </summary>
        /// <returns></returns>
        public List<int> GetHeroOrderIDs()
        {
            // Returns a copy of the keys, so callers can change it freely.
            return new List<int>(_heroDatas.Keys);
        }

        /// <summary>
        /// 取得所有英雄資料
        /// </summary>
        /// <returns></returns>
        public List<BDHero> GetAllHeroData()
        {
            return new List<BDHero>(_heroDatas.Values);
        }

        /// <summary>
        /// 取得所有英雄資料
        /// </summary>
        /// <returns></returns>
        public List<T> GetAllHeroData<T>() where T : IBDActionObj
        {
            return _heroDatas.Where(data => data.Value.ExIsFrom(typeof(T))).Select(data => (T)(object)data.Value).ToList();
        }

        /// <summary>
        /// 取得單一部隊
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        public BDArmy GetArmy(int order)
        {
            return _armyDatas[order];
        }

        /// <summary>
        /// 取得所有部隊資料
        /// </summary>
        /// <returns></returns>
        public List<BDArmy> GetAllArmyData()
        {
            return _armyDatas.Select(data => data.Value).ToList();
        }

        /// <summary>
        /// 取得所有部隊資料
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public List<T> GetAllArmyData<T>() where T : BDModel
        {
            return _armyDatas.Where(data => data.Value.ExIsFrom(typeof(T))).Select(data => (T)(object)data.Value).ToList();
        }

        /// <summary>
        /// 取得玩家命中(預設)
        /// </summary>
        /// <returns></returns>
        public int BaseHitRate { get; private set; }

        /// <summary>
        /// 得到雙方準備好的設定值
        /// </summary>
        /// <returns></returns>
        public List<BDModel> GetAllData()
        {
            var result = new List<BDModel>();
            // Heroes come first, then armies, then the user, each filtered through ExIsFrom for
            // BDModel.
            result.AddRange(GetAllHeroData<BDModel>());
            result.AddRange(GetAllArmyData<BDModel>());
            result.Add(UserData);
            return result;
        }

        /// <summary>
        /// 執行開場技能(包含被動技能)
        /// </summary>
        public void RunOpenActions()
        {
            foreach (var data in GetAllData())
            {
                data.RunOpenActions();
            }
        }

        /// <summary>
        /// 給予所有英雄增益爆氣
        /// </summary>
        /// <param name="gas"></param>
        public void AddGasForAll(int gas)
        {
            foreach (var heroData in GetAllHeroData())
            {
                // Gas is added to every hero with no cap at this point.
                heroData.Gas += gas;
            }
        }

        /// <summary>
        /// 解析英雄和部隊
        /// </summary>
        /// <param name="data"></param>
        private void ParseTeam(Json data)
        {
            var jsonHero = data["h"];
            var jsonArmy = data["a"];
            Json jsonBuff = null;

            // "buf" is optional; heroes and armies receive null when it is missing.
            if (data.ContainsKey("buf"))
                jsonBuff = data["buf"];

            //巡邏隊伍
            var patrol = 0;
            foreach (var hero in jsonHero)
            {
                patrol++;
                var heroDB = new PlayerDBData(hero.Value);

                // Every hero's tech id must have an army entry; a missing one aborts parsing with
                // NotSupportedException.
                if (jsonArmy.ContainsKey(heroDB.Tec))
                {
                    SetHeroAndArmy(heroDB, jsonArmy[heroDB.Tec], jsonBuff, false);
                }
                else
                {
                    throw new System.NotSupportedException("找不到科技ID對應的部隊 : " + heroDB.Tec);
                }
            }

            //好友英雄與部隊
            if (data.ContainsKey("f"))
            {
                var jsonFriend = data["f"];
                // The friend array holds the hero data at [0], tech and army levels at [1], and
                // buffs at [2]. The user is created after this, so it sees the friend too.
                var heroDB = new PlayerDBData(jsonFriend[0]);
                SetHeroAndArmy(heroDB, jsonFriend[1], jsonFriend[2], true);
            }

            //玩家設定
            UserData = new BDUser(_heroDatas);
        }

        /// <summary>
        /// 設定英雄和部隊資訊
        /// </summary>
        /// <param name="heroDB"></param>
        /// <param name="tec"></param>
        /// <param name="buf"></param>
        /// <param name="isFriend"></param>
        private void SetHeroAndArmy(PlayerDBData heroDB, Json tec, Json buf, bool isFriend)
        {
            // The key is the current count, so patrol heroes get 0, 1, 2 and so on, and the friend
            // gets the next key.
            var heroOrder = _heroDatas.Count; //0為玩家英雄, 1以後為巡邏隊
            var id_Tec = heroDB.Tec; //科技ID
            // tec[0] is the tech level and tec[1] is the army level.
            var tec_lv = (int)tec[0]; //科技等級
            var army_Lv = (int)tec[1]; //部隊等級
            // The army id comes from the tech id and tech level together.
            var id_Army = PBSettingsV3.Technology.GetArmyId(id_Tec, tec_lv); //部隊ID

            //初始化
            var hero = new BDHero(heroOrder, heroDB, id_Army, buf, isFriend);
            var army = new BDArmy(heroOrder, id_Army, id_Tec, army_Lv, hero, buf);

            //添加資訊
            _heroDatas.Add(heroOrder, hero);
            // The army uses the same key as its hero, so the two dictionaries stay aligned.
            _armyDatas.Add(heroOrder, army);
        }

        /// <summary>
        /// 解析為文字
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            string user = UserData.ToString();
            string heros = string.Empty;
            foreach (var kvp in _heroDatas)
            {
                heros += "\n" + kvp.Value.ToString();
            }

            string armys = string.Empty;
            foreach (var kvp in _armyDatas)
            {
                armys += "\n" + kvp.Value.ToString();
            }

            return string.Format("[隊伍資料]\n玩家: {0}\n英雄: {1}\n部隊: {2}\n", user, heros, armys);
        }
    }
}
