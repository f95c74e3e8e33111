/// <summary>
/// 玩家資料.
/// 
/// 卡片資料顯示格式為 設計稿 - 卡片ID.csv文檔
/// 
/// 此PlayerData是管理一般卡片、武官、神獸、軍師
/// </summary>
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UniLinq;
using Assets.Common.Scripts.Datas.UIData;
using UpdatePlayerData.Event;

namespace Common.GameDatas
{
    /// <summary>
    /// Holds the account's cards as raw Json keyed by player id, plus the team line-ups, the
    /// defense line-up and the military technology step and level tables. SetData fills it from one
    /// server object, and Clear empties it again.
    /// </summary>
    public class PlayerData : IGameDatas
    {
        /// <summary>
        /// Indexed by team number. SetTeamData only appends to it, so the position in this list is
        /// the team number.
        /// </summary>
        private IList<PlayerTeamData> _allTeamData; // 第一層：隊伍資料
        /// <summary>
        /// A Json object keyed by player id. Each value is a per-card array indexed by
        /// PlayerAbility or PlayerDataType. It is null until SetData runs; only GetPlayerNum checks
        /// for that.
        /// </summary>
        private Json _allPlayers; // 第二層：玩家資料

        /// <summary>
        /// 防守陣資料 玩家預設戰鬥陣式
        /// GameDefine.DEFENSETROOPSNUMBER
        /// </summary>
        private Json _defenseTeam;

        /// <summary>
        /// 當前目前編輯中的隊伍數量 0~3
        /// </summary>
        private int _currectTeamNum;

        /// <summary>
        /// Its keys are the unlocked technology IDs. IsUnLockArmy, AllTecID and GetArmyNum read
        /// only this map. SetTechnologyStep and SetTechnologyLV can store IDs that are not in it.
        /// </summary>
        Dictionary<int, TechnologyMainStruct> _technologyMap = new Dictionary<int, TechnologyMainStruct>();
        // 軍科階等級
        Dictionary<int, int> _technologyStepData = new Dictionary<int, int>();
        // 軍科等級
        Dictionary<int, int> _technologyLVData = new Dictionary<int, int>();

        /// <summary>
        /// The event object is made once here. Clear leaves it in place, so listeners stay attached
        /// across reloads.
        /// </summary>
        public PlayerData()
        {
            _allTeamData = new List<PlayerTeamData>();

            PlayerEvent = new UpdatePlayerDataEvent();
        }

        public UpdatePlayerDataEvent PlayerEvent { get; private set; }

        //新軍科
        public TechnologyMainStruct GetTechnologyStruct(int tecID)
        {
            // A missing ID is created on demand. Reading a struct this way therefore also makes
            // IsUnLockArmy true for that ID.
            if (!_technologyMap.ContainsKey(tecID))
                AddTecArmy(tecID);

            return _technologyMap[tecID];
        }

        // 軍科階等級
        public Dictionary<int, int> TechnologyStepData
        {
            get { return _technologyStepData; }
        }

        // 軍科等級
        public Dictionary<int, int> TechnologyLVData
        {
            get { return _technologyLVData; }
        }

        /// <summary>
        /// If the step table holds {5:2}, then GetStepByTecID(5) gives 2 and GetStepByTecID(7, 1)
        /// gives the fallback 1.
        /// </summary>
        public int GetStepByTecID(int nTecID, int baseStep = 0)
        {
            if (TechnologyStepData.ContainsKey(nTecID))
            {
                return TechnologyStepData[nTecID];
            }
            return baseStep;
        }

        public int GetLvByTecID(int nTecID)
        {
            if (TechnologyLVData.ContainsKey(nTecID))
            {
                return TechnologyLVData[nTecID];
            }
            // A technology with no stored level reports 0.
            return 0;
        }

        //-----------------------------------------------------
        #region Methods

        public void Clear()
        {
            // PlayerEvent is not touched here, so subscribers stay registered after a clear.
            _technologyMap.Clear();
            _technologyStepData.Clear();
            _technologyLVData.Clear();
            _allTeamData.Clear();

            _allPlayers = null;
            _defenseTeam = null;
            _currectTeamNum = 0;
        }

        //-------------------------Set--------------------------

        public void SetData(Json data)
        {
            // Order matters. Technology data loads first. _allPlayers must be assigned before
            // SetTeamData, because getTecIDsID looks up every team PID in it. Weapons come last
            // because SetWeaponData indexes teams that SetTeamData creates.
            SetTecArmyData(data["a"]); // 軍科資料

            _allPlayers = data["r"];
            SetTeamData(data["g"]); // 隊伍資料
            SetDefenseData(data["d"]); // 防守陣資料
            // This writes the field directly rather than the property, so no UPDATE_TEAM_NUM event
            // fires during a load.
            _currectTeamNum = data["t"].IntValue; // 當前隊伍

            if (data.ContainsKey("w"))
            {
                SetWeaponData(data["w"]);
            }
        }

        void SetWeaponData(Json data)
        {
            // The Json is forced into array mode so it can be read by index. Entry i becomes the
            // weapon of team i, so more entries than teams throws ArgumentOutOfRangeException.
            data.IsArray = true;
            for (int i = 0; i < data.Count; i++)
            {
                GetPlayerTeamDatas(i).WeaponID = data[i].IntValue;
            }
        }

        public void SetDefenseData(Json data)
        {
            _defenseTeam = data;
        }

        public Common.Players.PlayerDB GetDefenseHero(int index)
        {
            // The stored entry is cast to a PID string. A PID missing from _allPlayers yields null
            // rather than an exception.
            string pid = (string)_defenseTeam[index];
            Common.Players.PlayerDB tmpplayer = GetPlayerByPlayerId(pid);
            return tmpplayer;
        }

        /// <summary>
        /// Reads the array passed in, not _defenseTeam. A PID that is not owned adds null at its
        /// position, so each list index still matches its slot.
        /// </summary>
        public List<Common.Players.PlayerDB> GetDefenseAllHero(Json data)
        {
            List<Common.Players.PlayerDB> listDB = new List<Common.Players.PlayerDB>();
            string pid;
            for (int i = 0; i < data.Count; i++)
            {
                pid = (string)data[i];
                Common.Players.PlayerDB tmpplayer = GetPlayerByPlayerId(pid);
                listDB.Add(tmpplayer);
            }
            return listDB;
        }


        public Json DefenseTeamPIDs
        {
            get { return _defenseTeam; }
            set { _defenseTeam = value; }
        }

        private void SetTeamData(Json data)
        {
            // Makes one team per entry, running MAX_HERO_IN_TEAM times. Each entry is a string of
            // Json text that is parsed into a PID array. Because this appends, calling SetData
            // again without Clear leaves the old teams at the front.
            for (int i = 0; i < PlayerTeamData.MAX_HERO_IN_TEAM; i++)
            {
                Json datum = data[i];
                int len = datum.Count;
                Json PIDs = Json.Parse((string)datum);
                // The technology IDs come back in the same order as the PIDs, so PIDs[j] and
                // TecIDs[j] describe the same slot.
                Json TecIDs = getTecIDsID(PIDs);

                PlayerTeamData team = new PlayerTeamData(PIDs, TecIDs);
                _allTeamData.Add(team);
                for (int j = 0; j < len; j++)
                {
                    team.SetPlayerHero(j, (string)PIDs[j]);
                    team.SetPlayerTecArmy(j, (int)TecIDs[j]);
                }
            }
        }

        /// <summary>
        /// ReCalc
        /// </summary>
        public void ClearAllWeaponInfoFromTeam()
        {
            // Walks TEAM_NUMBER teams and needs at least that many already loaded. Setting
            // WeaponID to 0 marks a team as having no weapon.
            for (int i = 0; i < GameDefine.TEAM_NUMBER; i++)
            {
                _allTeamData[i].WeaponID = 0;
            }
        }

        public Json getTecIDsID(Json lists)
        {
            int len = lists.Count;
            Json newArmyIDLists = new Json();
            newArmyIDLists.IsArray = true;

            for (int i = 0; i < len; i++)
            {
                // Every PID must exist in _allPlayers. A missing one makes GetPlayerByPlayerId
                // return null, and reading PlayerTecID on it throws.
                newArmyIDLists[i] = GetPlayerByPlayerId((string)lists[i]).PlayerTecID;
            }

            return newArmyIDLists;
        }

        /// <summary>
        /// 當前編輯中的隊伍為第幾隊
        /// 0~3
        /// </summary>
        public int CurrectTeamNum
        {
            get
            {
                return _currectTeamNum;
            }
            set
            {
                // Assigning through this setter always dispatches UPDATE_TEAM_NUM with the new
                // number as its only argument, even when the value is unchanged.
                _currectTeamNum = value;
                PlayerEvent.DispatchCallback(UpdatePlayerDataType.UPDATE_TEAM_NUM,
                    new object[] { _currectTeamNum });
            }
        }

        /// <summary>
        /// 依編號取得特定隊伍資料
        /// </summary>
        /// <param name="index">0~(TEAM_Number-1)</param>
        /// <returns></returns>
        public PlayerTeamData GetPlayerTeamDatas(int index)
        {
            // There is no range check here; an index past the loaded teams throws from the list.
            return _allTeamData[index];
        }

        /// <summary>
        /// 取得當前的隊伍所有武官的總統御
        /// </summary>
        /// <returns></returns>
        public int GetCurrentTotalAbility()
        {
            PlayerTeamData PD = GetCurrentTeamData();
            return PD.GetTotalAbilityByHero;
        }

        public PlayerTeamData GetCurrentTeamData()
        {
            // Goes through the CurrectTeamNum property, so the team returned follows the last
            // number that was set or loaded.
            return _allTeamData[CurrectTeamNum];
        }

        public IList<PlayerTeamData> AllTeamData
        {
            get { return _allTeamData; }
        }

        public void SetCurrentTeamHero(int orderId, string playerId)
        {
            _allTeamData[CurrectTeamNum].SetPlayerHero(orderId, playerId);
        }

        public void SetCurrentTeamArmy(int orderId, int tecID)
        {
            _allTeamData[CurrectTeamNum].SetPlayerTecArmy(orderId, tecID);
        }

        public bool IsInTeam(string pid)
        {
            // Checks only the TEAM_NUMBER attack teams. Defense membership is tested separately in
            // IsInDefanceTeam.
            for (int i = 0; i < GameDefine.TEAM_NUMBER; i++)
            {
                PlayerTeamData PD = GetPlayerTeamDatas(i);
                var j = PD.PlayerId;
                foreach (var item in j)
                {
                    // Each slot value is cast to a PID string before it is compared by string
                    // equality.
                    var value = (string)item.Value;
                    if (pid == value)
                        return true;
                }
            }

            return false;
        }

        public bool IsInDefanceTeam(string pid)
        {
            // Reads the shared PBDatas.PlayerData instance, not this object's _defenseTeam field.
            var j = Common.Data.PBDatas.PlayerData.DefenseTeamPIDs;
            foreach (var item in j)
            {
                var value = (string)item.Value;
                if (value == pid)
                    return true;
            }

            return false;
        }

        public bool IsInNowTeam(string pid)
        {
            // The team number also comes from the shared PBDatas.PlayerData instance.
            PlayerTeamData PD = GetPlayerTeamDatas(Common.Data.PBDatas.PlayerData.CurrectTeamNum);
            var j = PD.PlayerId;
            foreach (var item in j)
            {
                var value = (string)item.Value;
                if (pid == value)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// True when the card is in any attack team or in the defense line-up.
        /// </summary>
        public bool IsInBothTeam(string pid)
        {
            if (IsInTeam(pid))
                return true;

            if (IsInDefanceTeam(pid))
                return true;

            return false;
        }

        /// <summary>
        /// True only when the card is both in the current team and in the defense line-up.
        /// </summary>
        public bool IsInNowBothTeam(string pid)
        {
            if (!IsInNowTeam(pid))
                return false;
            if (!IsInDefanceTeam(pid))
                return false;
            return true;
        }

        public bool AddPlayer(Common.Players.PlayerDB player)
        {
            var pid = player.PlayerId;

            // A duplicate PID is logged and rejected with false. On success the card's DB Json is
            // stored, a PACKET update is sent to user listeners, and the card id is recorded in
            // BookData.
            if (!_allPlayers.ContainsKey(pid))
            {
                _allPlayers[pid] = player.DBData.DB;
                Common.Data.PBDatas.UserData.UserEvent.DispatchCallback(UpdateUserData.Event.UpdateUserDataType.PACKET);
                Common.Data.PBDatas.BookData.AddNewCard(player.CardId);
                return true;
            }
            else
            {
                DebugEx.LogError("卡片已經存在[ " + pid + " ]");
            }

            return false;
        }

        public bool RemovePlayer(string playerId)
        {
            // Removes only the card entry and sends a PACKET update. Team and defense line-ups are
            // left as they are.
            if (_allPlayers.ContainsKey(playerId))
            {
                DebugEx.LogWarning("刪除的卡片 : " + playerId);
                DebugEx.LogWarning("數量 : " + _allPlayers.Count);
                _allPlayers.Remove(playerId);
                DebugEx.LogWarning("數量 : " + _allPlayers.Count);
                Common.Data.PBDatas.UserData.UserEvent.DispatchCallback(UpdateUserData.Event.UpdateUserDataType.PACKET);
                return true;
            }
            else
            {
                DebugEx.LogError("找不到要刪除的卡片[ " + playerId + " ]");
            }

            return false;
        }

        public int GetPlayerNum
        {
            get
            {
                // Reports 0 before SetData has loaded any cards.
                if (_allPlayers == null)
                    return 0;
                else
                    return _allPlayers.Count;
            }
        }

        public Json AllPlayers
        {
            get { return _allPlayers; }
        }

        public string[] AllPIDs
        {
            get { return _allPlayers.Keys; }
        }

        public Common.Players.PlayerDB GetPlayerByPlayerId(string playerId)
        {
            if (!_allPlayers.ContainsKey(playerId))
            {
                return null;
            }
            else
            {
                // Builds a new PlayerDB around the stored Json on every call.
                return new Common.Players.PlayerDB(playerId, _allPlayers[playerId]);
            }
        }

        public Common.Players.PlayerNewArmy GetArmyByPlayerId(string playerId)
        {
            if (!_allPlayers.ContainsKey(playerId))
            {
                return null;
            }
            else
            {
                return new Common.Players.PlayerDB(playerId, _allPlayers[playerId]).PlayerArmy();
            }
        }


        // 玩家可以拆解出卡币的卡牌
        //M 所有英雄（新组成的）
        public List<string> GetHeroList
        {
            get
            {
                // Reads the shared PBDatas.PlayerData instance and keeps only the HERO kind.
                string[] keys = Common.Data.PBDatas.PlayerData.AllPlayers.Keys;
                List<string> heroKeys = new List<string>();
                for (int i = 0; i < keys.Length; i++)
                {
                    Common.Players.PlayerDB playerDB = new Common.Players.PlayerDB(keys[i], Common.Data.PBDatas.PlayerData.AllPlayers[keys[i]]);
                    // 這裡要過濾掉 神獸、軍師、道具卡，只剩下統一卡   (可拆分的卡)
                    if (playerDB.Kind == PlayerKind.HERO)
                    {
                        heroKeys.Add(playerDB.PlayerId);
                    }
                }
                return heroKeys;
            }
        }

        public List<string> GetCanBeSellList
        {
            get
            {
                string[] keys = Common.Data.PBDatas.PlayerData.AllPlayers.Keys;
                List<string> heroKeys = new List<string>();

                for (int i = 0; i < keys.Length; i++)
                {
                    Common.Players.PlayerDB playerDB = new Common.Players.PlayerDB(keys[i], Common.Data.PBDatas.PlayerData.AllPlayers[keys[i]]);
                    // The sell list is HERO plus SELL_ONLY cards; god beasts are left out.
                    if (playerDB.Kind == PlayerKind.HERO || playerDB.Kind == PlayerKind.SELL_ONLY)
                    {
                        heroKeys.Add(playerDB.PlayerId);
                    }
                }
                return heroKeys;
            }
        }

        //M 所有英雄和神獸（新组成的）
        public List<string> GetHeroListWithGodBeast
        {
            get
            {
                string[] keys = Common.Data.PBDatas.PlayerData.AllPlayers.Keys;

                List<string> heroKeys = new List<string>();

                for (int i = 0; i < keys.Length; i++)
                {
                    Common.Players.PlayerDB playerDB = new Common.Players.PlayerDB(keys[i], Common.Data.PBDatas.PlayerData.AllPlayers[keys[i]]);
                    // 這裡要過濾掉 軍師、道具卡，只剩下統一卡   (可拆分的卡)
                    if (playerDB.Kind == PlayerKind.HERO || playerDB.Kind == PlayerKind.GODBEAST || playerDB.Kind == PlayerKind.GODBEAST_NOBREAK)
                    {
                        heroKeys.Add(playerDB.PlayerId);
                    }
                }
                return heroKeys;
            }
        }

        public List<string> GetHeroListWithGodBeastAndSellBeast
        {
            get
            {
                string[] keys = Common.Data.PBDatas.PlayerData.AllPlayers.Keys;

                List<string> heroKeys = new List<string>();

                for (int i = 0; i < keys.Length; i++)
                {
                    Common.Players.PlayerDB playerDB = new Common.Players.PlayerDB(keys[i], Common.Data.PBDatas.PlayerData.AllPlayers[keys[i]]);
                    // 這裡要過濾掉 軍師、道具卡，只剩下統一卡   (可拆分的卡)
                    if (playerDB.Kind == PlayerKind.HERO || playerDB.Kind == PlayerKind.GODBEAST || playerDB.Kind == PlayerKind.GODBEAST_NOBREAK || playerDB.Kind == PlayerKind.SELL_ONLY)
                    {
                        heroKeys.Add(playerDB.PlayerId);
                    }
                }
                return heroKeys;
            }
        }

        //M 武將 未達 R星強化數
        public List<string> GetHeroListEnhanceLess
        {
            get
            {
                string[] keys = Common.Data.PBDatas.PlayerData.AllPlayers.Keys;
                List<string> heroKeys = new List<string>();

                for (int i = 0; i < keys.Length; i++)
                {
                    Common.Players.PlayerDB playerDB = new Common.Players.PlayerDB(keys[i], Common.Data.PBDatas.PlayerData.AllPlayers[keys[i]]);
                    // A hero qualifies while its level is below the cap for its Born value. With a
                    // cap of 50, a level 40 hero is listed and a level 50 hero is not.
                    if (playerDB.Kind == PlayerKind.HERO && playerDB.Level < Common.Settings.PBSettingsV3.Fixed.GetMaxBornLevel(playerDB.Born))
                    {
                        heroKeys.Add(playerDB.PlayerId);
                    }
                }
                return heroKeys;
            }
        }

        //M 武将 未达成禅让条件的武将
        public List<string> GetHeroListByGrantLess
        {
            get
            {
                string[] keys = Common.Data.PBDatas.PlayerData.AllPlayers.Keys;
                List<string> heroKeys = new List<string>();

                for (int i = 0; i < keys.Length; i++)
                {
                    Common.Players.PlayerDB playerDB = new Common.Players.PlayerDB(keys[i], Common.Data.PBDatas.PlayerData.AllPlayers[keys[i]]);
                    // Fetches the grant screen's data for every card. The cast holds because
                    // UIDatas registers GrantUIData under GrantController.
                    GrantUIData grantData = (GrantUIData)Common.Data.PBDatas.UIDatas.UI(SID.GrantController);
                    // Keeps only heroes for which IsItemUpMax on the grant data returns false.
                    if (playerDB.Kind == PlayerKind.HERO && !grantData.IsItemUpMax(playerDB))
                    {
                        heroKeys.Add(playerDB.PlayerId);
                    }
                }
                return heroKeys;
            }
        }

        public string GetPlayerNumStr
        {
            get
            {
                string pNum, hasCard, HasCardNum;
                int sysNum = Common.Data.PBDatas.PlayerData.GetPlayerNum;
                pNum = sysNum.ToString();
                // Once the card count exceeds MaxCardSlot, the count is formatted through the
                // CardNumFullColor template instead of being shown plainly.
                if (Common.Data.PBDatas.PlayerData.GetPlayerNum > Common.Data.PBDatas.UserData.MaxCardSlot)
                {
                    pNum = StringExtension.ExCombineString(Common.Settings.PBSettingsV3.String[(int)IDIP.CardNumFullColor].Msg, Common.Data.PBDatas.PlayerData.GetPlayerNum);
                }
                // Fills the count and the slot limit into the HasCardNum template, then wraps the
                // result in the CardNum template.
                hasCard = StringExtension.ExCombineString(Common.Settings.PBSettingsV3.String[(int)IDIP.HasCardNum].Msg, pNum, Common.Data.PBDatas.UserData.MaxCardSlot.ToString());

                HasCardNum = StringExtension.ExCombineString(Common.Settings.PBSettingsV3.String[(int)IDIP.CardNum].Msg, hasCard);

                return HasCardNum;
            }

        }

        /// <summary>
        /// 軍科index  人物封包及存檔結構
        /// </summary>
        /// <param name="datas"></param>
        private void SetTecArmyData(Json datas)
        {
            // Each value is an array of [tecID, step, level]. A repeated tecID overwrites both the
            // earlier step and level entries and its map entry.
            foreach (var v in datas)
            {
                Json d = v.Value;

                int tecID = d[0].IntValue;
                SetTechnologyStep(tecID, d[1].IntValue);
                SetTechnologyLV(tecID, d[2].IntValue);

                TechnologyMainStruct data = new TechnologyMainStruct(tecID);
                _technologyMap[tecID] = data;
            }
        }

        public void SetTechnologyStep(int tecID, int Step)
        {
            TechnologyStepData[tecID] = Step;
        }

        public void SetTechnologyLV(int tecID, int nLV)
        {
            TechnologyLVData[tecID] = nLV;
        }

        public void AddTecArmy(int tecID)
        {
            TechnologyMainStruct data = new TechnologyMainStruct(tecID);
            _technologyMap[tecID] = data;
        }

        public int GetArmyNum
        {
            get { return _technologyMap.Count; }
        }

        public int[] AllTecID
        {
            // Returns a copy of the keys, so changes to the array do not alter the map.
            get { return _technologyMap.Keys.ToArray(); }
        }

        public Common.Players.PlayerNewArmy GetArmyById(int tecID)
        {
            if (!_technologyMap.ContainsKey(tecID))
            {
                return null;
            }
            else
            {
                // Returns a new PlayerNewArmy built from the ID only. The stored struct is used
                // just to check that the technology is unlocked.
                return new Common.Players.PlayerNewArmy(tecID);
            }
        }

        public void SetArmyLevel(int tecID, int level)
        {
            // Writes only the level table and does not unlock the technology in _technologyMap.
            SetTechnologyLV(tecID, level);
        }

        public bool IsUnLockArmy(int tecID)
        {
            return _technologyMap.ContainsKey(tecID);
        }

        public bool ResetPlayerBorn(string playerId, int born)
        {
            if (_allPlayers.ContainsKey(playerId))
            {
                // Writes straight into the card's Json array at the Born index. A PID that is not
                // found is logged and returns false.
                _allPlayers[playerId][(int)PlayerAbility.Born] = born;
                return true;
            }
            else
            {
                DebugEx.LogError("找不到要重新設定G等級的卡片[ " + playerId + " ]");
            }

            return false;
        }

        public bool ResetPlayerLevel(string playerId, int level)
        {
            if (_allPlayers.ContainsKey(playerId))
            {
                _allPlayers[playerId][(int)PlayerAbility.Lv] = level;
                return true;
            }
            else
            {
                DebugEx.LogError("找不到要重新設定等級的卡片[ " + playerId + " ]");
            }

            return false;
        }

        /// <summary>
        /// 重置轉生保底
        /// </summary>
        /// <param name="playerId"></param>
        /// <param name="evBase"></param>
        /// <returns></returns>
        public bool ResetPlayerEvolutionBase(string playerId, int evBase)
        {
            if (_allPlayers.ContainsKey(playerId))
            {
                int evbase = (int)_allPlayers[playerId][(int)PlayerAbility.EvolutionBase];
                // Overwrites the stored evolution base with evBase.
                _allPlayers[playerId][(int)PlayerAbility.EvolutionBase] = evBase;
                return true;
            }
            else
            {
                DebugEx.LogError("找不到要重新設定轉生保底的卡片[ " + playerId + " ]");
            }

            return false;
        }


        public bool ResetPlayerBreak(string playerId, int nBreak)
        {
            if (_allPlayers.ContainsKey(playerId))
            {
                // Sets the break count in place; a PID that is not found is logged and false is
                // returned.
                _allPlayers[playerId][(int)PlayerAbility.BREAK] = nBreak;
                return true;
            }
            else
            {
                DebugEx.LogError("找不到要重新設定突破數的卡片[ " + playerId + " ]");
            }

            return false;
        }

        public bool AddPlayerAbility(string playerId, PlayerAbility ability, int value)
        {
            if (_allPlayers.ContainsKey(playerId))
            {
                // Only Hp, Def and Atk change stats. They are written through the PlayerDataType
                // indices. Any other ability leaves the card unchanged but still returns true. For
                // example, HP 100 with value 20 becomes 120.
                switch (ability)
                {
                    case PlayerAbility.Hp:
                        _allPlayers[playerId][(int)PlayerDataType.HP] = (int)_allPlayers[playerId][(int)PlayerDataType.HP] + value;
                        break;
                    case PlayerAbility.Def:
                        _allPlayers[playerId][(int)PlayerDataType.DEF] = (int)_allPlayers[playerId][(int)PlayerDataType.DEF] + value;
                        break;
                    case PlayerAbility.Atk:
                        _allPlayers[playerId][(int)PlayerDataType.ATK] = (int)_allPlayers[playerId][(int)PlayerDataType.ATK] + value;
                        break;
                }
                return true;
            }
            else
            {
                DebugEx.LogError("找不到要強化強度的卡片[ " + playerId + " ]");
            }
            return false;
        }



        /// <summary>
        /// 設定卡片的軍科
        /// </summary>
        /// <param name="playerId"></param>
        /// <param name="tecID"></param>
        public void SetArmy(string playerId, int tecID)
        {
            // A PID that is not found returns silently, with no log, unlike the other setters.
            if (!_allPlayers.ContainsKey(playerId))
            {
                return;
            }
            _allPlayers[playerId][(int)PlayerAbility.Army] = tecID;
        }

        /// <summary>
        /// 重設卡片資料
        /// </summary>
        /// <param name="playerId"></param>
        /// <param name="data"></param>
        public void ResetCardData(string playerId, Json data)
        {
            if (!_allPlayers.ContainsKey(playerId))
            {
                DebugEx.LogError("找不到要重設資料的卡片[ " + playerId + " ]");
                return;
            }

            // Replaces the card's whole Json array rather than merging it. Only PIDs that already
            // exist are accepted.
            _allPlayers[playerId] = data;
        }

        /// <summary>
        /// 設定覺醒度
        /// </summary>
        /// <param name="cardId"></param>
        /// <param name="index"></param>
        public void SetAwake(int cardId, int index)
        {
            // Every owned card with a matching CardId is updated, so all copies of one card get
            // the same change.
            foreach (var data in _allPlayers.Values)
            {
                if (data[(int)PlayerAbility.CardId].IntValue == cardId)
                {
                    if (data[(int)PlayerAbility.Awake] == null)
                    {
                        // An awake value that was never set starts at 0 before the bit is added.
                        data[(int)PlayerAbility.Awake] = 0;
                    }
                    // Adds 2^(index-1) to the awake value. Index 1 adds 1 and index 3 adds 4, so
                    // both together give 5.
                    data[(int)PlayerAbility.Awake] = (int)data[(int)PlayerAbility.Awake] + (int)Math.Pow(2, (index - 1));
                }
            }
        }
        #endregion
    }
}
