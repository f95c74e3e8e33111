/*
 * Builds the description of one battle (names, background, music, story data, clear flag and star
 * challenges) from a Json payload whose layout depends on the BattleType. The constructor creates
 * the star list and then dispatches to one parser: PVE reads table rows by the ids in the payload,
 * both PVP modes fill fixed values plus a name, and tutorial modes read only the sub-foothold
 * entry. Star challenges are filled only for PVE and are reported back through SendStarData.
 */
using Common.Settings;
using Common.Settings.TablesV3;
using System;
using System.Collections.Generic;

namespace Battle.Data
{
    public class BDInfoManager
    {
        public int JigsawId { get; private set; }
        public string MapName { get; private set; }
        public string JigsawName { get; private set; }
        public string BattleName { get; private set; }
        public List<string> EventTxts { get; private set; }
        public int BgId { get; private set; }
        public bool IsClear { get; private set; }
        public StoryManager.SubFootholdStoryData StoryData { get; private set; }
        public AudioID StepMusic { get; private set; }
        public AudioID BossMusic { get; private set; }

        /// <summary>
        /// An unlisted BattleType throws NotSupportedException, so every new battle mode needs a
        /// case here.
        /// </summary>
        public BDInfoManager(BattleType type, Json data)
        {
            // Must come before the parse call, because ParsePVEInfo adds stars to this list and
            // StarNum reads it for every battle type.
            _starDatas = new List<BDStar>();
            switch (type)
            {
                case BattleType.PVE:
				case BattleType.TEACH_3:
                    ParsePVEInfo(data);
                    break;
                case BattleType.PVP_CROSS:
                    ParsePVPCrossInfo(data);
                    break;
                case BattleType.PVP_CITADEL:
                    ParsePVPCitadelInfo(data);
                    break;
                case BattleType.TEACH_1:
                case BattleType.TEACH_2:
                case BattleType.GUIDE_TASK_1:
                case BattleType.GUIDE_TASK_2:
                    ParseTeachInfo(data);
                    break;
                default:
                    throw new NotSupportedException("未定義的解析資訊種類: " + type);
            }
        }
        private void ParsePVEInfo(Json data)
        {
            // Payload layout here: element 0 is the jigsaw id, element 1 the index into
            // FootholdBattle.ListSub, element 2 the clear flag.
            JigsawId = (int)data[0];
            var jigsabData = PBSettingsV3.Map.Jigsaw[JigsawId];
            var subFootholdInfo = PBSettingsV3.FootholdBattle.ListSub[(int)data[1]];
            MapName = PBSettingsV3.Map[jigsabData.MapId].Name;
            JigsawName = jigsabData.Name;
            BattleName = subFootholdInfo.Name;
            BgId = subFootholdInfo.BattleBgId;
            EventTxts = subFootholdInfo.GetMapEventName();
            StoryData = new StoryManager.SubFootholdStoryData(PBSettingsV3.Battle[subFootholdInfo.BattleId].Story);
            StepMusic = (AudioID)subFootholdInfo.StepMusic;
            BossMusic = (AudioID)subFootholdInfo.BossMusic;
            IsClear = (bool)data[2];
            Json starLists = subFootholdInfo.GetStarLists();
            // A sub-foothold without star lists leaves the challenge list empty, so StarNum is 0.
            if (starLists != null)
            {
                foreach (KeyValuePair<string, Json> star in starLists)
                    _starDatas.Add(new BDStar((int)star.Value));
            }
        }
        /// <summary>
        /// Only element 0, the battle name, is read; JigsawId keeps its default of 0 and EventTxts
        /// is null, so consumers must handle a null list. Citadel battles below fill exactly the
        /// same values.
        /// </summary>
        private void ParsePVPCrossInfo(Json data)
        {
            MapName = "MapName";
            JigsawName = "JigsawName";
            BattleName = (string)data[0];
            BgId = 1;
            EventTxts = null;
            // Story data is built from an empty Json array rather than a table entry.
            StoryData = new StoryManager.SubFootholdStoryData(Json.Parse("[]"));
            StepMusic = AudioID.BG_MS1;
            BossMusic = AudioID.BG_MS2;
            IsClear = false;
        }

        private void ParsePVPCitadelInfo(Json data)
        {
            MapName = "MapName";
            JigsawName = "JigsawName";
            BattleName = (string)data[0];
            BgId = 1;
            EventTxts = null;
            StoryData = new StoryManager.SubFootholdStoryData(Json.Parse("[]"));
            StepMusic = AudioID.BG_MS1;
            BossMusic = AudioID.BG_MS2;
            IsClear = false;
        }

        private void ParseTeachInfo(Json data)
        {
            // Element 0 is not read; only element 1 selects the sub-foothold, and the map name is
            // a fixed literal.
            JigsawId = 0;
            var subFootholdInfo = PBSettingsV3.FootholdBattle.ListSub[(int)data[1]];
            MapName = "教學";
            JigsawName = string.Empty;
            BattleName = subFootholdInfo.Name;
            BgId = subFootholdInfo.BattleBgId;
            EventTxts = null;
            StoryData = new StoryManager.SubFootholdStoryData(PBSettingsV3.Battle[subFootholdInfo.BattleId].Story);
            StepMusic = (AudioID)subFootholdInfo.StepMusic;
            BossMusic = (AudioID)subFootholdInfo.BossMusic;
            IsClear = false;
        }

        #region 星星挑戰資訊
        //挑戰(日檔 / 週檔 / 任務星星)
        private List<BDStar> _starDatas;
        public int StarNum { get { return _starDatas.Count; } }
        /// <summary>
        /// Returns null for any index outside 0 to StarNum minus one.
        /// </summary>
        public BDStar GetStarData(int index)
        {
            if (StarNum > index && index >= 0)
                return _starDatas[index];
            return null;
        }

        public Json SendStarData()
        {
            Json tmp = new Json();
            tmp.IsArray = true;
            foreach (var star in _starDatas)
            {   //同步資料給伺服器
                // Assigning at tmp.Count appends, giving one entry per star in list order: 1 when
                // IsEnough holds, else 0. Three stars where only the second is met send [0,1,0];
                // no stars send an empty array.
                tmp[tmp.Count] = (Json)(star.IsEnough() ? 1 : 0);
            }
            return tmp;
        }
        #endregion
    }
}
