/*
 * Keeps the jigsaw screen's state, most of it keyed by the current MapID: filter bit flags, a
 * chosen foothold type, and the foothold types with the jigsaw indices under each. Area ids map to
 * jigsaw map ids through a dictionary that is filled on first use. FhLists must be read before
 * FhJgList returns data, because only GetFhLists fills the type-to-index table. The rumor list and
 * its update flag are plain stored values, and updateNewFlag clears the current map's new mark in
 * MapUIData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.MaterialItem;
using Common.Settings;
using Common.Settings.TablesV3;

namespace Assets.Common.Scripts.Datas.UIData
{
    public class JigsawUIData : BaseUIData
    {
        /// <summary>
        /// Holds the chosen foothold type per MapID. FhFilterType adds All for a map the first time
        /// that map is read.
        /// </summary>
        private Dictionary<int, FootholdType> _filterCondition;
        /// <summary>
        /// Maps an area id to a jigsaw map id. It stays null until GetMapId first needs it.
        /// </summary>
        private Dictionary<int, int> _jigsawMapIdDic;

        private bool _rumorUpdate;
        private List<RumorData> _rumorList;
        /// <summary>
        /// Maps a foothold type to the sorted jigsaw indices for the current map. GetFhLists
        /// refills it.
        /// </summary>
        private Dictionary<FootholdType, List<int>> _fhTypeToJg;
        private List<FootholdType> _fhLists;

        public JigsawUIData()
        {
            _rumorUpdate = true;
            JigsawEvent = new JigsawDataEven();
            _filterCondition = new Dictionary<int, FootholdType>();
            _fhTypeToJg = new Dictionary<FootholdType, List<int>>();
            _fhLists = new List<FootholdType>();
            _rumorList = new List<RumorData>();
            AreaData = new Dictionary<int, int>();
            _filterData = new Dictionary<int, int>();
            StoneStatus = true;
        }

        //目前舊拼圖操作的mapId
        public int MapID { get; set; }

        /// <summary>
        /// Taken from the fourth digit of MapID: MapID 1023 gives digit 3, which is cast to
        /// JigsawDegree. MapID needs at least four digits or Substring throws.
        /// </summary>
        public JigsawDegree Degree
        {
            get { return (JigsawDegree)Convert.ToInt16(MapID.ToString().Substring(3, 1)); }
        }

        public int JigsawIndex { get; set; }
        public JigsawDataEven JigsawEvent { get; private set; }

        public bool StoneStatus { get; set; }

        public Dictionary<int, int> AreaData { get; set; }

        /// <summary>
        /// Dictionary 第1個:mapid, 第2個:過濾類別flag
        /// </summary>
        private Dictionary<int, int> _filterData { get; set; }


        /// <summary>
        /// Each area key in MapDifficultSet maps to the first entry of that area's Set.
        /// </summary>
        private void intiJigsawMapID()
        {
            _jigsawMapIdDic = new Dictionary<int, int>();
            List<string> mapSettingsKeys = global::Common.Settings.PBSettingsV3.Map.MapDifficultSet.AreaKyes;
            foreach (string key in mapSettingsKeys)
            {
                int areaId = Convert.ToInt16(key);
                Json mapSetting = global::Common.Settings.PBSettingsV3.Map.MapDifficultSet[areaId].Set;
                _jigsawMapIdDic[areaId] = (int)mapSetting[0];
            }
        }

        /// <summary>
        /// Builds the dictionary on first use. An unknown area logs an error and returns 0.
        /// </summary>
        public int GetMapId(int areaId)
        {
            if (_jigsawMapIdDic == null)
            {
                intiJigsawMapID();
            }

            if (_jigsawMapIdDic.ContainsKey(areaId))
            {
                return _jigsawMapIdDic[areaId];
            }
            DebugEx.LogError("出現未知的區域編號 <", areaId, ">");
            return 0;
        }

        /// <summary>
        /// Precondition: GetMapId must have run first, because the dictionary is only created
        /// there. The entry is keyed by the map's NameId.
        /// </summary>
        public void SetJgMapList(int mapId)
        {
            int nameId = global::Common.Settings.PBSettingsV3.Map[mapId].NameId;
            _jigsawMapIdDic[nameId] = mapId;
        }

        /// <summary>
        /// 暫存新拼圖地板資料
        /// </summary>
        public FootholdData TempFdData { get; set; }

        public void ClearTempData()
        {
            TempFdData = null;
        }

        /// <summary>
        /// ClearCache runs before MapID is zeroed, because it reads MapID and does nothing when
        /// MapID is 0.
        /// </summary>
        public override void reset()
        {
            ClearCache();
            MapID = 0;
            ClearTempData();
        }

        public void CleardJigsawId()
        {
            JigsawIndex = -1;
        }

        /// <summary>
        /// 清楚拼圖cache資料
        /// </summary>
        public void ClearCache()
        {
            if (MapID == 0)
                return;

            global::Common.Settings.PBSettingsV3.Map[MapID].ClearMapCache();
        }

        private void SetFilterData(FootholdType type)
        {
            _filterCondition[MapID] = type;
        }

        /// <summary>
        /// Bit flags for the current MapID, added as 0 the first time that map is read.
        /// </summary>
        public int FilterFlag
        {
            get
            {
                if (!_filterData.ContainsKey(MapID))
                    _filterData.Add(MapID, 0);
                return _filterData[MapID];
            }
            set { _filterData[MapID] = value; }
        }

        /// <summary>
        /// All clears every bit. Any other type uses bit 2^(type - 1), so type 3 adds or subtracts
        /// 4. Plain addition is used, so a bit should only be set while it is clear and only
        /// cleared while it is set. Otherwise the sum runs into other bits or goes below zero.
        /// </summary>
        public void SetFilterData(FootholdType type, bool status)
        {
            if (type == FootholdType.All)
            {
                FilterFlag = 0;
                return;
            }

            double typeNumber = (int)type - 1;
            double math = Math.Pow(2, typeNumber);

            if (status)
            {
                FilterFlag += (int)math;
            }
            else
            {
                FilterFlag -= (int)math;
            }
        }

        public FootholdType FhFilterType
        {
            get
            {
                if (!_filterCondition.ContainsKey(MapID))
                {
                    _filterCondition.Add(MapID, FootholdType.All);
                }
                return _filterCondition[MapID];
            }
            set { SetFilterData(value); }
        }

        public List<int> FhJgList(FootholdType type)
        {
            if (_fhTypeToJg.ContainsKey(type))
            {
                return _fhTypeToJg[type];
            }
            return null;
        }

        /// <summary>
        /// Built once and then cached while the list is non-empty. Because All is always added, the
        /// list is never empty after the first build.
        /// </summary>
        public List<FootholdType> FhLists
        {
            get
            {
                if (_fhLists.Count == 0)
                {
                    _fhLists = GetFhLists;
                }
                return _fhLists;
            }
        }

        /// <summary>
        /// Clears and refills _fhTypeToJg, placing every jigsaw index under All and under its own
        /// foothold type. Each index list ends up sorted. The returned type list always contains
        /// All and is sorted by enum value.
        /// </summary>
        private List<FootholdType> GetFhLists
        {
            get
            {
                _fhTypeToJg.Clear();
                
                List<FootholdType> rsList = new List<FootholdType>();
                List<int> jgValueList = PBSettingsV3.Map.GetJigsawInMap(MapID);
                rsList.Add(FootholdType.All);
                _fhTypeToJg.Add(FootholdType.All, new List<int>());

                foreach (int jgValue in jgValueList)
                {
                    JigSawItemBase jJg = new JigSawItemBase(jgValue);
                    _fhTypeToJg[FootholdType.All].Add(jJg.JigsawIndex);
                    FootholdType type = jJg.FHData.Type;

                    if (!rsList.Contains(type))
                    {
                        _fhTypeToJg.Add(type, new List<int>());
                        rsList.Add(type);
                    }

                    _fhTypeToJg[type].Add(jJg.JigsawIndex);
                    _fhTypeToJg[type].Sort();
                }
                _fhTypeToJg[FootholdType.All].Sort();
                rsList.Sort();
                return rsList;
            }
        }

        public bool RumorUpdate
        {
            get { return _rumorUpdate; }
            set { _rumorUpdate = value; }
        }

        public List<RumorData> RumorList
        {
            get { return _rumorList; }
            set { _rumorList = value; }
        }

        /// <summary>
        /// Writes 0 into MapUIData.MapData for the current MapID, which is the entry HasNeweEvent
        /// reads.
        /// </summary>
        public void updateNewFlag()
        {
            MapUIData mapData = (MapUIData)global::Common.Data.PBDatas.UIDatas.UI(SID.MapController);
            mapData.MapData[MapID] = 0;
        }
    }
}
