/*
 * Gives typed access to map configuration. MapTable holds one Row per map and exposes fourteen
 * related sub-tables (worlds, areas, jigsaws, footholds, lines and their string tables), each
 * looked up in TableManager by a "#map#..." key on first access and then cached in a private
 * field. The display helpers build text from the decimal digits of a map id: the first digit picks
 * an attribute color and the fourth a degree, both read as StringCommon entries and combined with
 * the map's Name2. Jigsaw rows know their asset bundle path and run a coroutine that loads the
 * bundle, retrying through the network-failure flow, then parents the loaded object. Many derived
 * row members resolve names through the global PBSettingsV3.Map instance, not through the table
 * they sit in.
 */
namespace Common.Settings.TablesV3
{
    using Engine.Datas;
    using Engine.Net;
    using Engine.TableV3;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UniLinq;

    public class MapTable : TableBase<Common.Settings.TablesV3.MapTable.Row>
    {
        /// <summary>
        /// Backing fields for the lazily resolved sub-tables below. Each stays null until its
        /// property is first read. A null result from TableManager leaves the field null, so the
        /// next read asks again.
        /// </summary>
        private WorldTable _world;
        private StringWorldTable _stringWorld;
        private AreaTable _area;
        private StringAreaTable _stringArea;
        private MapDifficultSetTable _mapDifficultSet;
        private MapDregreeTable _mapDregree;
        private StringMapTable _stringMap;
        private StringCommonTable _stringCommon;
        private JigsawTable _jigsaw;
        private StringJigsawTable _stringJigsaw;
        private CreateJgTable _createJg;
        private LineTable _line;
        private FootholdTable _foothold;
        private StringFootholdTable _stringFoothold;
        /// <summary>
        /// Prefix of map bundle names; Row.BundleName appends the map id, so id 7 gives "m7".
        /// </summary>
        public static string MapBundleFileName => "m";

        public static string MapBundleFolderPath =>
            "prefabs/Map/Prefab/map/";

        /// <summary>
        /// Prefix of jigsaw bundle names, followed by a map id, as in "mj7". JigsawTable.Row and
        /// Row.ClearMapCache both use it, so the storage keys they build line up.
        /// </summary>
        public static string JigsawBundleFileName =>
            "mj";

        public static string JigsawBundleFolderPath =>
            "prefabs/jigsaw/Prefab/jigsaw/";

        /// <summary>
        /// Every sub-table property follows one pattern: return the cached field, or look the table
        /// up by key, cast it and store it. The explicit cast throws InvalidCastException if the
        /// table registered under that key has another type.
        /// </summary>
        public WorldTable World =>
            ((this._world != null) ? this._world : (this._world = (WorldTable) TableManager.GetTable("#map#world")));

        public StringWorldTable StringWorld =>
            ((this._stringWorld != null) ? this._stringWorld : (this._stringWorld = (StringWorldTable) TableManager.GetTable("#map#string_world")));

        public AreaTable Area =>
            ((this._area != null) ? this._area : (this._area = (AreaTable) TableManager.GetTable("#map#area")));

        public StringAreaTable StringArea =>
            ((this._stringArea != null) ? this._stringArea : (this._stringArea = (StringAreaTable) TableManager.GetTable("#map#string_area")));

        public MapDifficultSetTable MapDifficultSet =>
            ((this._mapDifficultSet != null) ? this._mapDifficultSet : (this._mapDifficultSet = (MapDifficultSetTable) TableManager.GetTable("#map#map_difficult_set")));

        public MapDregreeTable MapDregree =>
            ((this._mapDregree != null) ? this._mapDregree : (this._mapDregree = (MapDregreeTable) TableManager.GetTable("#map#map_dregree")));

        public StringMapTable StringMap =>
            ((this._stringMap != null) ? this._stringMap : (this._stringMap = (StringMapTable) TableManager.GetTable("#map#string_map")));

        public StringCommonTable StringCommon =>
            ((this._stringCommon != null) ? this._stringCommon : (this._stringCommon = (StringCommonTable) TableManager.GetTable("#map#string_common")));

        public JigsawTable Jigsaw =>
            ((this._jigsaw != null) ? this._jigsaw : (this._jigsaw = (JigsawTable) TableManager.GetTable("#map#jigsaw")));

        public StringJigsawTable StringJigsaw =>
            ((this._stringJigsaw != null) ? this._stringJigsaw : (this._stringJigsaw = (StringJigsawTable) TableManager.GetTable("#map#string_jigsaw")));

        public CreateJgTable CreateJg =>
            ((this._createJg != null) ? this._createJg : (this._createJg = (CreateJgTable) TableManager.GetTable("#map#create_jg")));

        public LineTable Line =>
            ((this._line != null) ? this._line : (this._line = (LineTable) TableManager.GetTable("#map#line")));

        public FootholdTable Foothold =>
            ((this._foothold != null) ? this._foothold : (this._foothold = (FootholdTable) TableManager.GetTable("#map#foothold")));

        public StringFootholdTable StringFoothold =>
            ((this._stringFoothold != null) ? this._stringFoothold : (this._stringFoothold = (StringFootholdTable) TableManager.GetTable("#map#string_foothold")));

        /// <summary>
        /// Returns every id from the map row's Start through End inclusive, so Start 101 and End
        /// 104 give [101, 102, 103, 104]. When End is below Start the list is empty. The ids come
        /// from arithmetic, not from the Jigsaw table.
        /// </summary>
        public List<int> GetJigsawInMap(int mapid)
        {
            int start = this[mapid].Start;
            int end = this[mapid].End;
            List<int> list = new List<int>();
            for (int i = start; i < (end + 1); i++)
            {
                list.Add(i);
            }
            return list;
        }

        /// <summary>
        /// Passes StringCommon entry 21 to ExCombineString as the first argument, then the colored
        /// map name and the colored degree. With miuiliteLine set, a newline is appended to the
        /// name part. For map id 30215 the attribute color is StringCommon[64] (61 plus first digit
        /// 3), and the degree color and text are StringCommon[71] and StringCommon[1] (fourth digit
        /// 1).
        /// </summary>
        public string MapName(int mapId, bool miuiliteLine = false)
        {
            string str = this.GetMapNameWithColor(mapId);
            string str2 = this.GetDegreeWithColor(mapId);
            string msg = PBSettingsV3.Map.StringCommon[0x15].Msg;
            return (!miuiliteLine ? StringExtension.ExCombineString(msg, str, str2) : StringExtension.ExCombineString(msg, str + "\n", str2));
        }

        /// <summary>
        /// Same layout as MapName without the color entries: the map's Name2, then the StringCommon
        /// entry indexed by the fourth digit of the id as degree text. Ids with fewer than four
        /// characters make Substring throw ArgumentOutOfRangeException.
        /// </summary>
        public string MapNameWithoutColor(int mapId, bool miuiliteLine = false)
        {
            string name = Common.Settings.PBSettingsV3.Map[mapId].Name2;
            string s = mapId.ToString().Substring(3, 1);
            string msg = Common.Settings.PBSettingsV3.Map.StringCommon[int.Parse(s)].Msg;
            string str4 = Common.Settings.PBSettingsV3.Map.StringCommon[0x15].Msg;
            return (!miuiliteLine ? StringExtension.ExCombineString(str4, name, msg) : StringExtension.ExCombineString(str4, name + "\n", msg));
        }

        /// <summary>
        /// Attribute colors are StringCommon entries counted from 61, so attributeId 0 to 9 reads
        /// entries 61 to 70.
        /// </summary>
        public string GetAttributeColor(int attributeId)
        {
            return Common.Settings.PBSettingsV3.Map.StringCommon[0x3d + attributeId].Msg;
        }

        /// <summary>
        /// Degree colors are StringCommon entries counted from 70. The degree text itself sits at
        /// the unshifted entry id, as used in GetDegreeWithColor.
        /// </summary>
        public string GetDegreeColor(int id)
        {
            return Common.Settings.PBSettingsV3.Map.StringCommon[70 + id].Msg;
        }

        private string GetDegreeWithColor(int mapId)
        {
            // The degree is the fourth character of the decimal id, so 10425 gives '2'. For a
            // negative id ToString includes the minus sign, which shifts every digit by one
            // position.
            string s = mapId.ToString().Substring(3, 1);
            int id = Convert.ToInt16(s);
            string degreeColor = this.GetDegreeColor(id);
            // Color entry first, then the degree text from StringCommon[id], so id 2 pairs entry
            // 72 with entry 2.
            return StringExtension.ExCombineString(degreeColor, Common.Settings.PBSettingsV3.Map.StringCommon[id].Msg);
        }

        private string GetMapNameWithColor(int mapId)
        {
            // The attribute is the leading digit of the id, so 30215 gives 3 and color entry 64.
            // For a negative id the leading character is '-', and Convert.ToInt16 throws
            // FormatException.
            int attributeId = Convert.ToInt16(mapId.ToString().Substring(0, 1));
            string attributeColor = this.GetAttributeColor(attributeId);
            return StringExtension.ExCombineString(attributeColor, Common.Settings.PBSettingsV3.Map[mapId].Name2);
        }

        /// <summary>
        /// Reads the same fourth digit as GetDegreeWithColor and casts it to JigsawDegree with no
        /// range check, so 10425 gives (JigsawDegree)2.
        /// </summary>
        public JigsawDegree MapDegree(int mapId) =>
            ((JigsawDegree) Convert.ToInt16(mapId.ToString().Substring(3, 1)));

        public class AreaTable : TableBase<Common.Settings.TablesV3.MapTable.AreaTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }

                [JsonName(1)]
                public int NameId { get; set; }

                /// <summary>
                /// Resolves the area name through StringArea by NameId and returns null when that
                /// lookup yields null.
                /// </summary>
                [JsonIgnore]
                public string Name =>
                    ((Common.Settings.PBSettingsV3.Map.StringArea[this.NameId] != null) ? Common.Settings.PBSettingsV3.Map.StringArea[this.NameId].Name : null);
            }
        }

        /// <summary>
        /// Jigsaw placement data. Both position columns stay as raw Json, and the line shape is
        /// referenced by LineId together with mirror and rotation integers.
        /// </summary>
        public class CreateJgTable : TableBase<Common.Settings.TablesV3.MapTable.CreateJgTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }

                [JsonName(1)]
                public Json SquarePosition { get; set; }

                [JsonName(2)]
                public Json FootholdPosition { get; set; }

                [JsonName(3)]
                public int LineId { get; set; }

                [JsonName(4)]
                public int LineMirror { get; set; }

                [JsonName(5)]
                public int LineRotate { get; set; }
            }
        }

        /// <summary>
        /// Each foothold row packs two numbered slots, each a Type, Id, Kind and NameId with suffix
        /// 1 or 2. The Get methods below address a slot by its number.
        /// </summary>
        public class FootholdTable : TableBase<Common.Settings.TablesV3.MapTable.FootholdTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }

                [JsonName(1)]
                public int Type1 { get; set; }

                [JsonName(2)]
                public int Id1 { get; set; }

                [JsonName(3)]
                public int Kind1 { get; set; }

                [JsonName(4)]
                public int Name1Id { get; set; }

                [JsonIgnore]
                public string Name1 =>
                    ((Common.Settings.PBSettingsV3.Map.StringFoothold[this.Name1Id] != null) ? Common.Settings.PBSettingsV3.Map.StringFoothold[this.Name1Id].Msg : null);

                [JsonName(5)]
                public int Type2 { get; set; }

                [JsonName(6)]
                public int Id2 { get; set; }

                [JsonName(7)]
                public int Kind2 { get; set; }

                [JsonName(8)]
                public int Name2Id { get; set; }

                [JsonIgnore]
                public string Name2 =>
                    ((Common.Settings.PBSettingsV3.Map.StringFoothold[this.Name2Id] != null) ? Common.Settings.PBSettingsV3.Map.StringFoothold[this.Name2Id].Msg : null);

                /// <summary>
                /// Counts slots from 1 upward and stops at the first one whose Id or Type is not
                /// positive, so only a leading run counts. Id1 5, Type1 2 and Id2 0 give 1, and an
                /// empty first slot gives 0 even if slot 2 is filled. The loop ends only when GetId
                /// or GetType returns a value at or below zero for some index.
                /// </summary>
                public int FootholdInfoNum
                {
                    get
                    {
                        int index = 0;
                        while (true)
                        {
                            if ((this.GetId(index + 1) <= 0) || (((int) this.GetType(index + 1)) <= 0))
                            {
                                return index;
                            }
                            index++;
                        }
                    }
                }

                /// <summary>
                /// Reads the member named "Name" plus the index through the base indexer, so index
                /// 2 reads "Name2". Null becomes the empty string; any other value must be a
                /// string, or the cast throws.
                /// </summary>
                public string GetName(int index)
                {
                    object obj2 = base[$"Name{index}"];
                    return ((obj2 == null) ? string.Empty : ((string) obj2));
                }

                /// <summary>
                /// Same lookup for "Id" plus the index, with null mapped to 0. A non-null value
                /// must be a boxed int for the unboxing cast to succeed.
                /// </summary>
                public int GetId(int index)
                {
                    object obj2 = base[$"Id{index}"];
                    return ((obj2 == null) ? 0 : ((int) obj2));
                }

                public int GetKind(int index)
                {
                    object obj2 = base[$"Kind{index}"];
                    return ((obj2 == null) ? 0 : ((int) obj2));
                }

                /// <summary>
                /// Null maps to FootholdType.Nil; otherwise the stored int is cast to the enum.
                /// FootholdInfoNum compares the enum's int value against zero.
                /// </summary>
                public FootholdType GetType(int index)
                {
                    object obj2 = base[$"Type{index}"];
                    return ((obj2 == null) ? FootholdType.Nil : ((FootholdType) ((int) obj2)));
                }
            }
        }

        public class JigsawTable : TableBase<Common.Settings.TablesV3.MapTable.JigsawTable.Row>
        {
            /// <summary>
            /// Caches every Jigsaw row id as a string. It is filled on the first read of JigsawKyes
            /// and never refreshed after that.
            /// </summary>
            private string[] _keys;

            /// <summary>
            /// Scans the cached keys in order, converts each back to int and returns the first row
            /// whose MapId and Index both match, or null if none does. The match is tested on this
            /// table, but the returned row comes from PBSettingsV3.Map.Jigsaw; the two agree when
            /// this is that same instance.
            /// </summary>
            public Common.Settings.TablesV3.MapTable.JigsawTable.Row GetJigsawSingleData(int mapId, int index)
            {
                string[] jigsawKyes = this.JigsawKyes;
                if (jigsawKyes != null)
                {
                    string[] strArray = jigsawKyes;
                    for (int i = 0; i < strArray.Length; i++)
                    {
                        int id = Convert.ToInt32(strArray[i]);
                        if ((this[id].MapId == mapId) && (this[id].Index == index))
                        {
                            return Common.Settings.PBSettingsV3.Map.Jigsaw[id];
                        }
                    }
                }
                return null;
            }

            /// <summary>
            /// Built from the global PBSettingsV3.Map.Jigsaw, not from this instance, in that
            /// table's enumeration order.
            /// </summary>
            public string[] JigsawKyes =>
                ((this._keys != null) ? this._keys : (this._keys = UniLinq.Enumerable.ToArray<string>(UniLinq.Enumerable.Select<Common.Settings.TablesV3.MapTable.JigsawTable.Row, string>(Common.Settings.PBSettingsV3.Map.Jigsaw, row => row.Id.ToString()))));

            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }

                [JsonName(1)]
                public int NameId { get; set; }

                [JsonIgnore]
                public string Name =>
                    ((Common.Settings.PBSettingsV3.Map.StringJigsaw[this.NameId] != null) ? Common.Settings.PBSettingsV3.Map.StringJigsaw[this.NameId].Msg : null);

                [JsonName(2)]
                public int Index { get; set; }

                [JsonName(3)]
                public int TypeId { get; set; }

                [JsonName(4)]
                public int MapId { get; set; }

                [JsonName(5)]
                public int AchieveId { get; set; }

                [JsonName(6)]
                public int OpenType { get; set; }

                [JsonName(7)]
                public bool Boss { get; set; }

                [JsonName(8)]
                public int DialogueUnlockId { get; set; }

                [JsonIgnore]
                public Common.Settings.TablesV3.DialogueTable.DialogueSetTable.Row DialogueUnlock =>
                    Common.Settings.PBSettingsV3.Dialogue.DialogueSet[this.DialogueUnlockId];

                [JsonName(9)]
                public int BundleVer { get; set; }

                /// <summary>
                /// The bundle file name comes from the map id and the asset name from Index. MapId
                /// 12 with Index 3 gives BundleName "mj12", BundlePath
                /// "prefabs/jigsaw/Prefab/jigsaw/mj12" and JigsawName "jigsaw3".
                /// </summary>
                public string BundleName =>
                    (MapTable.JigsawBundleFileName + this.MapId.ToString());

                public string BundlePath =>
                    (MapTable.JigsawBundleFolderPath + this.BundleName);

                public string JigsawName =>
                    ("jigsaw" + this.Index.ToString());

                public JigsawType Type =>
                    ((JigsawType) this.TypeId);

                /// <summary>
                /// Coroutine that loads the bundle into the request and repeats until
                /// request.MainData is non-null. After a failed load it hands a NetFailResult to
                /// MainControl.OnNetFail. If that sets IsResend, the loop loads again; otherwise it
                /// dispatches a RESULT_IS_NULL connect error and ends with MainData still null.
                /// </summary>
                public System.Collections.IEnumerator GetJigsaw(JigsawBundleRequest request)
                {
                    while (true)
                    {
                        yield return CoroutineV2.Single(DatasManager.Load(request, null, null)).Start(null);
                        if (request.MainData != null)
                        {
                            yield break;
                        }
                        NetBaseControl.NetFailResult result = new NetBaseControl.NetFailResult();
                        yield return CoroutineV2.Single(MainControl.Instance.OnNetFail(result)).Start(null);
                        if (!result.IsResend)
                        {
                            Engine.Net.NetBaseEvent<Engine.Net.NetConnectErrorEvent>.DispatchEvent(new Engine.Net.NetConnectErrorEvent(Engine.Net.NetConnectErrorType.RESULT_IS_NULL, null));
                            yield break;
                        }
                    }
                }

                /// <summary>
                /// Loads this jigsaw with the chosen storage type and waits for GetJigsaw to
                /// finish. It then adds request.Jigsaw under parent and passes the new child to
                /// callBack. With a null parent the bundle is still loaded, but nothing is added
                /// and callBack is never invoked.
                /// </summary>
                public IEnumerator addJigsawOnly(UnityEngine.GameObject parent, StorageType storageType = StorageType.WeakSave, Action<UnityEngine.GameObject> callBack = null)
                {
                    JigsawBundleRequest request = new JigsawBundleRequest(this.BundlePath, this.BundleVer, this.JigsawName, new string[] { this.BundleName })
                    {
                        StorageType = storageType
                    };
                    yield return CoroutineV2.StartCoroutine(this.GetJigsaw(request));
                    if (parent != null)
                    {
                        UnityEngine.GameObject obj2 = parent.ExAddChild(request.Jigsaw, null, true);
                        if (callBack != null)
                        {
                            callBack(obj2);
                        }
                    }
                }
            }
        }

        public class LineTable : TableBase<Common.Settings.TablesV3.MapTable.LineTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }

                [JsonName(1)]
                public int Width { get; set; }

                [JsonName(2)]
                public int Height { get; set; }
            }
        }

        public class MapDifficultSetTable : TableBase<Common.Settings.TablesV3.MapTable.MapDifficultSetTable.Row>
        {
            private List<string> _areakeys;

            /// <summary>
            /// Map difficulty-set ids as strings, taken from PBSettingsV3.Map.MapDifficultSet on
            /// first read and cached; later changes to that table do not show up here.
            /// </summary>
            public List<string> AreaKyes =>
                ((this._areakeys != null) ? this._areakeys : (this._areakeys = UniLinq.Enumerable.ToList<string>(UniLinq.Enumerable.Select<Common.Settings.TablesV3.MapTable.MapDifficultSetTable.Row, string>(Common.Settings.PBSettingsV3.Map.MapDifficultSet, row => row.Id.ToString()))));

            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }

                [JsonName(1)]
                public int Island { get; set; }

                [JsonName(2)]
                public Json Set { get; set; }
            }
        }

        public class MapDregreeTable : TableBase<Common.Settings.TablesV3.MapTable.MapDregreeTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }

                [JsonName(1)]
                public int HeroId { get; set; }
            }
        }

        /// <summary>
        /// One map row. Start and End bound the inclusive jigsaw id range used by GetJigsawInMap,
        /// and the digits of Id drive the name and degree helpers on MapTable.
        /// </summary>
        public class Row : TableRowBase
        {
            [JsonName(0)]
            public override int Id { get; set; }

            [JsonName(1)]
            public int NameId { get; set; }

            [JsonIgnore]
            public string Name =>
                ((Common.Settings.PBSettingsV3.Map.StringMap[this.NameId] != null) ? Common.Settings.PBSettingsV3.Map.StringMap[this.NameId].Msg : null);

            [JsonName(2)]
            public int Music { get; set; }

            [JsonName(3)]
            public int MapType { get; set; }

            [JsonName(4)]
            public int Area { get; set; }

            [JsonName(5)]
            public int MainNum { get; set; }

            [JsonName(6)]
            public int MainRate { get; set; }

            [JsonName(7)]
            public int SubNum { get; set; }

            [JsonName(8)]
            public int SubRate { get; set; }

            [JsonName(9)]
            public int Width { get; set; }

            [JsonName(10)]
            public int Height { get; set; }

            [JsonName(11)]
            public int Start { get; set; }

            [JsonName(12)]
            public int End { get; set; }

            [JsonName(13)]
            public int CreateStart { get; set; }

            [JsonName(14)]
            public int CreateEnd { get; set; }

            [JsonName(15)]
            public int Achieve { get; set; }

            [JsonName(0x10)]
            public int StoryStart { get; set; }

            [JsonName(0x11)]
            public int StoryEnd { get; set; }

            [JsonName(0x12)]
            public int StartMsgId { get; set; }

            /// <summary>
            /// StartMsg and EndMsg read the global PBSettingsV3.String table, not a map string
            /// table. Each returns null when that lookup yields null.
            /// </summary>
            [JsonIgnore]
            public string StartMsg =>
                ((Common.Settings.PBSettingsV3.String[this.StartMsgId] != null) ? Common.Settings.PBSettingsV3.String[this.StartMsgId].Msg : null);

            [JsonName(0x13)]
            public int EndMsgId { get; set; }

            [JsonIgnore]
            public string EndMsg =>
                ((Common.Settings.PBSettingsV3.String[this.EndMsgId] != null) ? Common.Settings.PBSettingsV3.String[this.EndMsgId].Msg : null);

            [JsonName(20)]
            public bool UnlockDialogue { get; set; }

            [JsonName(0x15)]
            public Json CompleteReward { get; set; }

            [JsonName(0x16)]
            public int BundleVer { get; set; }

            /// <summary>
            /// Unlike Name, reads Msg2 with no null guard, so a StringMap row must exist for
            /// NameId. MapName and MapNameWithoutColor both go through this property.
            /// </summary>
            public string Name2 =>
                Common.Settings.PBSettingsV3.Map.StringMap[this.NameId].Msg2;

            public MapType Type =>
                ((MapType) this.MapType);

            /// <summary>
            /// Removes both cached bundles of this map from DatasManager storage. For Id 7 the keys
            /// are "prefabs/Map/Prefab/map/m7/m7" and "prefabs/jigsaw/Prefab/jigsaw/mj7/mj7". The
            /// second matches BundlePath + "/" + BundleName of a jigsaw row whose MapId is 7.
            /// </summary>
            public void ClearMapCache()
            {
                DatasManager.RemoveStorage(this.BundlePath + "/" + this.BundleName);
                DatasManager.RemoveStorage($"{this.JigsawBundlePath}/{MapTable.JigsawBundleFileName}{this.Id}");
            }

            public string BundleName =>
                (MapTable.MapBundleFileName + this.Id);

            public string BundlePath =>
                (MapTable.MapBundleFolderPath + this.BundleName);

            /// <summary>
            /// Same string as JigsawTable.Row.BundlePath for a row with this MapId, built here from
            /// the map's own id.
            /// </summary>
            private string JigsawBundlePath =>
                (MapTable.JigsawBundleFolderPath + MapTable.JigsawBundleFileName + this.Id);
        }

        public class StringAreaTable : TableBase<Common.Settings.TablesV3.MapTable.StringAreaTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }

                [JsonName(1)]
                public string Name { get; set; }
            }
        }

        /// <summary>
        /// Read by fixed entry numbers in MapTable: degree texts at the digit value, entry 21 as
        /// the first ExCombineString argument, attribute colors from 61 and degree colors from 70.
        /// </summary>
        public class StringCommonTable : TableBase<Common.Settings.TablesV3.MapTable.StringCommonTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }

                [JsonName(1)]
                public string Msg { get; set; }
            }
        }

        public class StringFootholdTable : TableBase<Common.Settings.TablesV3.MapTable.StringFootholdTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }

                [JsonName(1)]
                public string Msg { get; set; }
            }
        }

        public class StringJigsawTable : TableBase<Common.Settings.TablesV3.MapTable.StringJigsawTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }

                [JsonName(1)]
                public string Msg { get; set; }
            }
        }

        /// <summary>
        /// Map names: Msg backs Row.Name and Msg2 backs Row.Name2.
        /// </summary>
        public class StringMapTable : TableBase<Common.Settings.TablesV3.MapTable.StringMapTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }

                [JsonName(1)]
                public string Msg { get; set; }

                [JsonName(2)]
                public string Msg2 { get; set; }
            }
        }

        public class StringWorldTable : TableBase<Common.Settings.TablesV3.MapTable.StringWorldTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }

                [JsonName(1)]
                public string Name { get; set; }
            }
        }

        public class WorldTable : TableBase<Common.Settings.TablesV3.MapTable.WorldTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }

                [JsonName(1)]
                public int NameId { get; set; }

                /// <summary>
                /// Resolves the world name through StringWorld and returns null when missing; Set
                /// stays raw Json.
                /// </summary>
                [JsonIgnore]
                public string Name =>
                    ((Common.Settings.PBSettingsV3.Map.StringWorld[this.NameId] != null) ? Common.Settings.PBSettingsV3.Map.StringWorld[this.NameId].Name : null);

                [JsonName(2)]
                public Json Set { get; set; }
            }
        }
    }
}
