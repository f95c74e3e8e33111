/*
 * Tracks the player's owned jigsaw pieces in two forms, one flat list and lists grouped by map id.
 * It also keeps per-map unlock condition graphs and foothold levels. AddJigsaw and RemoveJigsaw
 * keep the flat and per-map collections in step, and each dispatches JIGSAW_ADD or JIGSAW_REMOVE
 * through the user event so listeners can refresh. Lookup helpers read the static map settings to
 * move between jigsaw ids, map ids, name ids and islands. CheckFootholdUnlock walks the condition
 * graph from a target piece through owned pieces, so AddJigsawCondition must already have run for
 * that map.
 */
using System.Collections.Generic;

using Common.Settings;
using Common.MaterialItem;
using Common.Players;
using Common.Resource;

namespace Common.Data
{
    public class JigsawData : IGameDatas
    {
        /// <summary>
        /// Owned pieces grouped by map id. A map's list is created on its first add and is kept
        /// even after it empties.
        /// </summary>
        private Dictionary<int, List<JigSawItemDB>> _jigsawLists;
        /// <summary>
        /// Every owned piece across all maps. Membership checks against it compare Id, not the
        /// object.
        /// </summary>
        private List<JigSawItemDB> _allJigsaw;
        /// <summary>
        /// For each map id, maps each jigsaw index to the indices it links to, as loaded by
        /// AddJigsawCondition.
        /// </summary>
        private Dictionary<int, Dictionary<int, List<int>>> _jigsawCondition;
        /// <summary>
        /// Foothold id to its level, written only by SaveFootholdResourceInfo.
        /// </summary>
        private Dictionary<int, int> _footholdResourceData;

        /// <summary>
        /// Scratch list: the indices of owned pieces on the map under check, rebuilt on each
        /// CheckFootholdUnlock call.
        /// </summary>
        private List<int> _haslists;
        /// <summary>
        /// Scratch list: the indices GoCheckPath has visited during one CheckFootholdUnlock call.
        /// </summary>
        private List<int> alreadyCheck = new List<int> { };

        public JigsawData()
        {
            _jigsawLists = new Dictionary<int, List<JigSawItemDB>>();
            _allJigsaw = new List<JigSawItemDB>();
            _jigsawCondition = new Dictionary<int, Dictionary<int, List<int>>>();
            _haslists = new List<int>();

            _footholdResourceData = new Dictionary<int, int>();
        }

        #region PBDatas
        public List<JigSawItemDB> AllJigsawList
        {
            get { return _allJigsaw; }
        }

        public void Clear()
        {
            _jigsawLists.Clear();
            _allJigsaw.Clear();
            _jigsawCondition.Clear();
            _haslists.Clear();
            _footholdResourceData.Clear();
        }

        /// <summary>
        /// A linear scan by Id. An id counts as locked when no owned piece has it, so an id that
        /// appears in no table also returns true.
        /// </summary>
        public bool IsLockedJigsaw(int id)
        {
            foreach (JigSawItemDB jSaw in _allJigsaw)
            {
                if (jSaw.Id == id)
                {
                    return false;
                }
            }
            return true;
        }

        //因應 ID為五位數 從島到島-關卡區域-拼圖的邏輯統一回傳int
        //例如11398 = 11_39_8  分別為海島, 章, 拼圖
        public int IslandIdByMapId(int Mapid)
        {
            // Follows map id to NameId through the map table, then NameId to island through
            // MapDifficultSet.
            var MapNameId = PBSettingsV3.Map[Mapid].NameId;
            //PBSettingsV3.Map.MapDifficultSet 此table為世界 島 關卡 等資料
            var IslandId = PBSettingsV3.Map.MapDifficultSet[MapNameId].Island;
            return IslandId;//因應 ID為五位數
        }

        /// <summary>
        /// Same chain as IslandIdByMapId, but it starts from the MapId stored on the jigsaw's
        /// settings row.
        /// </summary>
        public int IslandIdByJgId(int jigsawid)
        {
            //PBSettingsV3.Map.MapDifficultSet 此table為世界 島 關卡 等資料
            var MapId = PBSettingsV3.Map.Jigsaw[jigsawid].MapId;
            var NameId = PBSettingsV3.Map[MapId].NameId;
            var IslandId = PBSettingsV3.Map.MapDifficultSet[NameId].Island;
            return IslandId;//因應 ID為五位數
        }

        /// <summary>
        /// 回傳小島上的章節 也就是客戶端版本 
        /// </summary>
        /// <returns>The island point identifier by jg identifier.</returns>
        /// <param name="jigsawid">Jigsawid.</param>
        public int IslandPointIdByJgId(int jigsawid)
        {
            // Stops at the map's NameId, which is the middle step of the chain IslandIdByJgId
            // uses.
            var MapId = PBSettingsV3.Map.Jigsaw[jigsawid].MapId;
            var NameId = PBSettingsV3.Map[MapId].NameId;
            return NameId;//因應章節 
        }

        //此方法回傳小島在其他種類(世界/島)的index 因應統一存海島id的系統
        public int GetIslandIndexByMapId(int mapid)
        {
            var IslandIndex = PBSettingsV3.Map.MapDifficultSet[PBSettingsV3.Map[mapid].NameId].Island;
            // The first decimal digit of the island id is taken as the world id, so an island id
            // of 21005 gives world 2. Convert.ToInt16 limits the result to the short range.
            var worldId = System.Convert.ToInt16(IslandIndex.ToString().Substring(0, 1));//因應完整seiesID為五位數
            Json islands = PBSettingsV3.Map.World[worldId].Set;//此行為取得當前世界下所有小島的資料
            // Finds the world set entry whose value equals the island id and returns that entry's
            // key, parsed as a number, as the index.
            foreach (KeyValuePair<string, Json> island in islands)
            {
                if ((int)island.Value == IslandIndex)
                {
                    return System.Convert.ToInt16(island.Key);
                }
            }
            // 0 means the island was not found in its world's set.
            return 0;
        }

        public bool IsMapOpen(int mapid)
        {
            // A map counts as open only if the map controller UI data holds an entry for it. If
            // not, an OK dialog naming the map opens as a side effect before false is returned.
            var UI = (Assets.Common.Scripts.Datas.UIData.MapUIData)PBDatas.UIDatas.UI(SID.MapController);
            if (UI.MapData.ContainsKey(mapid) == false)
            {
                CommonMessage.createOkUI("[此區域未開放]" + "\n" + PBSettingsV3.Map.MapName(mapid,false), null);
                return false;
            }
            return true;
        }

        public List<JigSawItemDB> GetJigsawLists(int mapid)
        {
            // Unknown maps get a new empty list that is not stored, so adding to it registers
            // nothing. Use AddJigsaw instead.
            return _jigsawLists.ContainsKey(mapid) ? _jigsawLists[mapid] : new List<JigSawItemDB>();
        }

        public int TotalJigsawNum(int mapid)
        {
            // Start and End are both inclusive, so Start 1 and End 12 give 12 pieces.
            var totalNum = PBSettingsV3.Map[mapid].End - PBSettingsV3.Map[mapid].Start + 1;
            return totalNum;
        }

        public bool IsGetAllJigsaw(int mapid)
        {
            // Uses >=, so a stored count above the configured total still reads as complete.
            if (GetJigsawLists(mapid).Count >= TotalJigsawNum(mapid))
                return true;
            return false;
        }

        //to fix jigsaw jump issue. replace mapJigsawInex to jigsawid
        public int GetJigsawIdByMapId(int mapid, int index)
        {
            // Matches on each piece's configured Index, not its position in the list. Returns 0
            // when no piece in the map has that index.
            List<int> tempIdList = PBSettingsV3.Map.GetJigsawInMap(mapid);
            foreach (int jigsawId in tempIdList)
            {
                if (PBSettingsV3.Map.Jigsaw[jigsawId].Index == index)
                    return jigsawId;
            }
            return 0;
        }  

        /// <summary>
        /// Returns the stored instance with the first matching Id, or null when none matches.
        /// </summary>
        public JigSawItemDB GetSingleJigsawById(int id)
        {
            foreach (JigSawItemDB jigsaw in _allJigsaw)
            {
                if (jigsaw.Id == id)
                {
                    return jigsaw;
                }
            }
            return null;
        }

        #endregion

        #region 拼圖區域比例
        /// <returns>The map complete rate.</returns>
        /// <param name="mapID">Map I.</param>
        public float GetMapCompleteRate(int mapID)
        {
            // Each owned piece on the map adds MainRate if it is MAIN and SubRate otherwise. With
            // MainRate 10 and SubRate 5, two main pieces and one sub piece give 25.
            float mainRatio = PBSettingsV3.Map[mapID].MainRate;
            float subRatio = PBSettingsV3.Map[mapID].SubRate;

            var curAreaJigsawLists = PBDatas.JigsawData.GetJigsawLists(mapID);

            float currentArea = 0;
            foreach (JigSawItemDB jigsaw in curAreaJigsawLists)
            {
                if (jigsaw.type == JigsawType.MAIN)
                    currentArea += mainRatio;
                else
                    currentArea += subRatio;
            }
            return currentArea;
        }
        #endregion


        public bool AddJigsaw(JigSawItemDB jigsaw)
        {
            int localIndex = jigsaw.Id;

            // A piece is accepted when its id is new, or when it carries an ActivityTimer. In the
            // timer case it replaces the stored piece with the same id. A duplicate id without a
            // timer is rejected with false and no event.
            if (IsJgInList(jigsaw) == false || jigsaw.ActivityTimer != null)
            {
                if (_jigsawLists.ContainsKey(jigsaw.MapId) == false)
                {
                    _jigsawLists.Add(jigsaw.MapId, new List<JigSawItemDB>());
                }

                // On replacement, the stored instance is removed first. That calls its
                // RemoveTimerEvent and dispatches JIGSAW_REMOVE before the JIGSAW_ADD below.
                if (IsJgInList(jigsaw) && jigsaw.ActivityTimer != null)
                {
                    var LocalJigsaw = PBDatas.JigsawData.GetSingleJigsawById(jigsaw.Id);
                    RemoveJigsaw(LocalJigsaw);
                }

                // Both collections must change together: IsJgInList reads only _allJigsaw, while
                // the per-map queries read _jigsawLists.
                _jigsawLists[jigsaw.MapId].Add(jigsaw);
                _allJigsaw.Add(jigsaw);
                PBDatas.UserData.UserEvent.DispatchCallback(UpdateUserData.Event.UpdateUserDataType.JIGSAW_ADD, jigsaw);
                return true;
            }
            else
            {
                return false;
            }               
        }

        public void RemoveJigsaw(JigSawItemDB jigsaw)
        {
            int localIndex = jigsaw.Id;
            // Presence is checked by Id, but the list removals below match the passed object
            // through its Equals. AddJigsaw passes the instance that GetSingleJigsawById returned.
            if (IsJgInList(jigsaw))
            {
                jigsaw.RemoveTimerEvent();
                _allJigsaw.Remove(jigsaw);          
                if (_jigsawLists.ContainsKey(jigsaw.MapId) && _jigsawLists[jigsaw.MapId].Contains(jigsaw))
                {
                    _jigsawLists[jigsaw.MapId].Remove(jigsaw);
                }
                PBDatas.UserData.UserEvent.DispatchCallback(UpdateUserData.Event.UpdateUserDataType.JIGSAW_REMOVE, jigsaw);
            }
            else
            {
                // An id that is not owned only logs an error. No timer is touched and no event is
                // dispatched.
                DebugEx.LogError("查無要刪除的拼圖[ ", localIndex, " ]");
            }                        
        }


        private bool IsJgInList(JigSawItemDB jigsaw)
        {
            foreach (JigSawItemDB Jg in _allJigsaw)
            {
                if (Jg.Id == jigsaw.Id)
                {
                    return true;
                }
            }
            return false;
        }

        public void AddJigsawCondition(int MapId, List<JigsawCondition> condition)
        {
            // Only the first call for a map is stored; later calls for that map are ignored with a
            // log. Within one call, a repeated condition ID overwrites the earlier entry.
            if (_jigsawCondition.ContainsKey(MapId) == false)
            {
                Dictionary<int, List<int>> EachCondition = new Dictionary<int, List<int>>();
                foreach (JigsawCondition Data in condition)
                {
                    EachCondition[Data.ID] = Data.Condition;
                }
                _jigsawCondition.Add(MapId, EachCondition);
            }
            else
            {
                DebugEx.Log("地圖ID:" + MapId + "關聯資料已經存在");
            }
        }

        public Dictionary<int, List<int>> GetJigsawCondition(int MapId)
        {
            // Logs and returns null for a map with no loaded conditions, so callers that index the
            // result need the map loaded first.
            if (_jigsawCondition.ContainsKey(MapId))
            {
                return _jigsawCondition[MapId];
            }
            else
            {
                DebugEx.LogError("無此地圖ID:" + MapId + "的關聯資料");
            }

            return null;
        }



        public void SaveFootholdResourceInfo(int footholdID, int footholdLV)
        {
            // Upsert: a later call replaces the stored level.
            if (_footholdResourceData.ContainsKey(footholdID))
            {
                _footholdResourceData[footholdID] = footholdLV;
            }
            else
            {
                _footholdResourceData.Add(footholdID, footholdLV);
            }
        }

        public List<int> GetFootholdResourceList
        {
            get
            {
                // Copies the keys, so callers can change the returned list without touching the
                // dictionary.
                List<int> footholdResourceList = new List<int>(_footholdResourceData.Keys);
                return footholdResourceList;
            }
        }

        public int GetFootholdResourceLVbyID(int footholdID)
        {
            // An unknown foothold reads as level 0.
            if (_footholdResourceData.ContainsKey(footholdID))
            {
                return _footholdResourceData[footholdID];
            }
            return 0;
        }

        public bool DoesContainFoothold(int footholdID)
        {
            return _footholdResourceData.ContainsKey(footholdID);
        }



        #region 檢查目標拼圖是否可見
        public bool CheckFootholdUnlock(int targte, int mapId)
        {
            // Both scratch lists are reset here, so one check's visits do not carry into the next.
            alreadyCheck.Clear();
            _haslists.Clear();

            List<JigSawItemDB> tempList = GetJigsawLists(mapId);

            foreach (JigSawItemDB jg in tempList)
            {
                _haslists.Add(jg.JigsawIndex);
            }

            _haslists.Sort();
            // The target passes only if the walk from it reaches index 1. With owned indices
            // {1,2,5} and conditions 5→[2] and 2→[1], the walk visits 5, 2 and 1, so the result is
            // true. An unowned target visits nothing and returns false.
            GoCheckPath(targte, mapId);
            if (alreadyCheck.Contains(1))
            {
                DebugEx.Log("pass");
                return true;
            }
            else
            {
                DebugEx.Log("no unlock");
                return false;
            }
        }

        private void GoCheckPath(int target, int mapId)
        {
            // Depth-first walk over owned indices only. Each index is marked before its links are
            // followed, and marked ones are skipped, so cycles in the condition data end.
            if (_haslists.Contains(target))
            {
                if (alreadyCheck.Contains(target) == false) alreadyCheck.Add(target);
                // Every owned index reached must have an entry in the map's conditions, or the
                // indexer throws KeyNotFoundException.
                List<int> condition = GetJigsawCondition(mapId)[target];
                foreach (int con in condition)
                {
                    if (_haslists.Contains(con) && alreadyCheck.Contains(con) == false)
                    {
                        GoCheckPath(con, mapId);
                    }
                }
            }
        }
        #endregion
    }
}
