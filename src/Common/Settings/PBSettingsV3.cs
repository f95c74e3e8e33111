/*
 * Gives static, lazily cached access to configuration tables fetched by string key through
 * TableManager.GetTable, and declares the row shapes of a few of those tables. Each PBSettingsV3
 * property returns its cached static field when set, otherwise calls GetTable with a "#name" key,
 * casts the result, stores it and returns it. Sub-tables hang off a parent table under
 * "#parent#child" keys and are cached per parent instance. Row properties marked JsonIgnore
 * resolve a stored string id by going back through the static PBSettingsV3 accessors into the
 * parent's string sub-table. Achievement rows read their unlock columns by name, building keys
 * such as "unlock1" or "param2".
 */
using System.Collections.Generic;
using Common.Settings.TablesV3;
using Engine.TableV3;

namespace Common.Settings
{
	public class PBSettingsV3 : TableManager
	{
		/// <summary>
		/// Each static field caches one table for the whole process, shared by every caller and
		/// every instance. A null value means the table has not been fetched yet, or that the last
		/// fetch returned null.
		/// </summary>
		private static DailyTaskTable _dailyTask;
		private static CrossTable _cross;
		private static TimelineTable _timeline;
		private static TutorialTable _tutorial;
		private static FilterZhTwTable _filterZhTw;
		private static GuideTaskTable _guideTask;
		private static BannerTable _banner;
		private static ArmyChipTable _armyChip;
		private static AchievementTable _achievement;
		private static BattleActionTable _battleAction;
		private static FootholdOperationTable _footholdOperation;
		private static FootholdGeneralTable _footholdGeneral;
		private static FootholdBattleTable _footholdBattle;
		private static MapTable _map;
		private static ActSeaTable _actSea;
		private static ConsumablesTable _consumables;
		private static LightstoneTable _lightstone;
		private static SoulTable _soul;
		private static BooksTable _books;
		private static AttributeEnhanceTable _attributeEnhance;
		private static AttributeItemUpTable _attributeItemUp;
		private static BagResourceTable _bagResource;
		private static OfficePointTable _officePoint;
		private static StoreTable _store;
		private static PackageFormTable _packageForm;
		private static ProbabilityFormTable _probabilityForm;
		private static StringTable _string;
		private static FixedTable _fixed;
		private static ShapeTable _shape;
		private static LoginRewardTable _loginReward;
		private static BasicTable _basic;
		private static CommonChipTable _commonChip;
		private static FoodTable _food;
		private static ItemUpTable _itemUp;
		private static CardFormTable _cardForm;
		private static MallTable _mall;
		private static TechnologyTable _technology;
		private static LevelTable _level;
		private static ServerListTable _serverList;
		private static StarTable _star;
		private static BattleValueTable _battleValue;
		private static OfficeMallTable _officeMall;
		private static BattleTable _battle;
		private static SkillTable _skill;
		private static CardTable _card;
		private static DialogueTable _dialogue;
		private static GuideBookTable _guideBook;
		private static LeagueTable _league;
		private static SoundTable _sound;
		private static FootholdBuffTable _footholdBuff;
		private static BuildingMaterialsTable _buildingMaterials;
		private static FootholdResourceTable _footholdResource;
		private static IAPTable _iAP;
		private static TokenTable _token;

		/// <summary>
		/// The constructor does nothing, because all table access goes through static members and
		/// an instance holds no state of its own.
		/// </summary>
		public PBSettingsV3() { }

		/// <summary>
		/// This is the pattern every accessor below repeats. The field is used when it is non-null;
		/// otherwise GetTable runs and its result is cast and stored. A null result passes through
		/// the cast, so the next read fetches again. A table of another type makes the explicit
		/// cast throw InvalidCastException, and nothing is cached.
		/// </summary>
		public static DailyTaskTable DailyTask {
			get
			{
				var table = _dailyTask ?? (DailyTaskTable) GetTable("#daily_task");
				_dailyTask = table;
				return table;
			}
		}
		public static CrossTable Cross {
			get
			{
				var table = _cross ?? (CrossTable) GetTable("#cross");
				_cross = table;
				return table;
			}
		}
		public static TimelineTable Timeline {
			get
			{
				var table = _timeline ?? (TimelineTable) GetTable("#timeline");
				_timeline = table;
				return table;
			}
		}
		public static TutorialTable Tutorial {
			get
			{
				var table = _tutorial ?? (TutorialTable) GetTable("#tutorial");
				_tutorial = table;
				return table;
			}
		}
		public static FilterZhTwTable FilterZhTw {
			get
			{
				var table = _filterZhTw ?? (FilterZhTwTable) GetTable("#filter_zh_tw");
				_filterZhTw = table;
				return table;
			}
		}
		public static GuideTaskTable GuideTask {
			get
			{
				var table = _guideTask ?? (GuideTaskTable) GetTable("#guide_task");
				_guideTask = table;
				return table;
			}
		}
		public static BannerTable Banner {
			get
			{
				var table = _banner ?? (BannerTable) GetTable("#banner");
				_banner = table;
				return table;
			}
		}
		public static ArmyChipTable ArmyChip {
			get
			{
				var table = _armyChip ?? (ArmyChipTable) GetTable("#army_chip");
				_armyChip = table;
				return table;
			}
		}
		public static AchievementTable Achievement {
			get
			{
				var table = _achievement ?? (AchievementTable) GetTable("#achievement");
				_achievement = table;
				return table;
			}
		}
		public static BattleActionTable BattleAction {
			get
			{
				var table = _battleAction ?? (BattleActionTable) GetTable("#battle_action");
				_battleAction = table;
				return table;
			}
		}
		public static FootholdOperationTable FootholdOperation {
			get
			{
				var table = _footholdOperation ?? (FootholdOperationTable) GetTable("#foothold_operation");
				_footholdOperation = table;
				return table;
			}
		}
		public static FootholdGeneralTable FootholdGeneral {
			get
			{
				var table = _footholdGeneral ?? (FootholdGeneralTable) GetTable("#foothold_general");
				_footholdGeneral = table;
				return table;
			}
		}
		public static FootholdBattleTable FootholdBattle {
			get
			{
				var table = _footholdBattle ?? (FootholdBattleTable) GetTable("#foothold_battle");
				_footholdBattle = table;
				return table;
			}
		}
		public static MapTable Map {
			get
			{
				var table = _map ?? (MapTable) GetTable("#map");
				_map = table;
				return table;
			}
		}
		public static ActSeaTable ActSea {
			get
			{
				var table = _actSea ?? (ActSeaTable) GetTable("#act_sea");
				_actSea = table;
				return table;
			}
		}
		public static ConsumablesTable Consumables {
			get
			{
				var table = _consumables ?? (ConsumablesTable) GetTable("#consumables");
				_consumables = table;
				return table;
			}
		}
		public static LightstoneTable Lightstone {
			get
			{
				var table = _lightstone ?? (LightstoneTable) GetTable("#lightstone");
				_lightstone = table;
				return table;
			}
		}
		public static SoulTable Soul {
			get
			{
				var table = _soul ?? (SoulTable) GetTable("#soul");
				_soul = table;
				return table;
			}
		}
		public static BooksTable Books {
			get
			{
				var table = _books ?? (BooksTable) GetTable("#books");
				_books = table;
				return table;
			}
		}
		public static AttributeEnhanceTable AttributeEnhance {
			get
			{
				var table = _attributeEnhance ?? (AttributeEnhanceTable) GetTable("#attribute_enhance");
				_attributeEnhance = table;
				return table;
			}
		}
		public static AttributeItemUpTable AttributeItemUp {
			get
			{
				var table = _attributeItemUp ?? (AttributeItemUpTable) GetTable("#attribute_item_up");
				_attributeItemUp = table;
				return table;
			}
		}
		public static BagResourceTable BagResource {
			get
			{
				var table = _bagResource ?? (BagResourceTable) GetTable("#bag_resource");
				_bagResource = table;
				return table;
			}
		}
		public static OfficePointTable OfficePoint {
			get
			{
				var table = _officePoint ?? (OfficePointTable) GetTable("#office_point");
				_officePoint = table;
				return table;
			}
		}
		public static StoreTable Store {
			get
			{
				var table = _store ?? (StoreTable) GetTable("#store");
				_store = table;
				return table;
			}
		}
		public static PackageFormTable PackageForm {
			get
			{
				var table = _packageForm ?? (PackageFormTable) GetTable("#package_form");
				_packageForm = table;
				return table;
			}
		}
		public static ProbabilityFormTable ProbabilityForm {
			get
			{
				var table = _probabilityForm ?? (ProbabilityFormTable) GetTable("#probability_form");
				_probabilityForm = table;
				return table;
			}
		}
		/// <summary>
		/// Works like the other accessors. Inside this class the member name String sits beside the
		/// System.String type name, so code here that means the type may need to write it out in
		/// full.
		/// </summary>
		public static StringTable String {
			get
			{
				var table = _string ?? (StringTable) GetTable("#string");
				_string = table;
				return table;
			}
		}
		public static FixedTable Fixed {
			get
			{
				var table = _fixed ?? (FixedTable) GetTable("#fixed");
				_fixed = table;
				return table;
			}
		}
		public static ShapeTable Shape {
			get
			{
				var table = _shape ?? (ShapeTable) GetTable("#shape");
				_shape = table;
				return table;
			}
		}
		public static LoginRewardTable LoginReward {
			get
			{
				var table = _loginReward ?? (LoginRewardTable) GetTable("#login_reward");
				_loginReward = table;
				return table;
			}
		}
		public static BasicTable Basic {
			get
			{
				var table = _basic ?? (BasicTable) GetTable("#basic");
				_basic = table;
				return table;
			}
		}
		public static CommonChipTable CommonChip {
			get
			{
				var table = _commonChip ?? (CommonChipTable) GetTable("#common_chip");
				_commonChip = table;
				return table;
			}
		}
		public static FoodTable Food {
			get
			{
				var table = _food ?? (FoodTable) GetTable("#food");
				_food = table;
				return table;
			}
		}
		public static ItemUpTable ItemUp {
			get
			{
				var table = _itemUp ?? (ItemUpTable) GetTable("#item_up");
				_itemUp = table;
				return table;
			}
		}
		public static CardFormTable CardForm {
			get
			{
				var table = _cardForm ?? (CardFormTable) GetTable("#card_form");
				_cardForm = table;
				return table;
			}
		}
		public static MallTable Mall {
			get
			{
				var table = _mall ?? (MallTable) GetTable("#mall");
				_mall = table;
				return table;
			}
		}
		public static TechnologyTable Technology {
			get
			{
				var table = _technology ?? (TechnologyTable) GetTable("#technology");
				_technology = table;
				return table;
			}
		}
		public static LevelTable Level {
			get
			{
				var table = _level ?? (LevelTable) GetTable("#level");
				_level = table;
				return table;
			}
		}
		public static ServerListTable ServerList {
			get
			{
				var table = _serverList ?? (ServerListTable) GetTable("#server_list");
				_serverList = table;
				return table;
			}
		}
		public static StarTable Star {
			get
			{
				var table = _star ?? (StarTable) GetTable("#star");
				_star = table;
				return table;
			}
		}
		public static BattleValueTable BattleValue {
			get
			{
				var table = _battleValue ?? (BattleValueTable) GetTable("#battle_value");
				_battleValue = table;
				return table;
			}
		}
		public static OfficeMallTable OfficeMall {
			get
			{
				var table = _officeMall ?? (OfficeMallTable) GetTable("#office_mall");
				_officeMall = table;
				return table;
			}
		}
		public static BattleTable Battle {
			get
			{
				var table = _battle ?? (BattleTable) GetTable("#battle");
				_battle = table;
				return table;
			}
		}
		public static SkillTable Skill {
			get
			{
				var table = _skill ?? (SkillTable) GetTable("#skill");
				_skill = table;
				return table;
			}
		}
		public static CardTable Card {
			get
			{
				var table = _card ?? (CardTable) GetTable("#card");
				_card = table;
				return table;
			}
		}
		public static DialogueTable Dialogue {
			get
			{
				var table = _dialogue ?? (DialogueTable) GetTable("#dialogue");
				_dialogue = table;
				return table;
			}
		}
		public static GuideBookTable GuideBook {
			get
			{
				var table = _guideBook ?? (GuideBookTable) GetTable("#guide_book");
				_guideBook = table;
				return table;
			}
		}
		public static LeagueTable League {
			get
			{
				var table = _league ?? (LeagueTable) GetTable("#league");
				_league = table;
				return table;
			}
		}
		public static SoundTable Sound {
			get
			{
				var table = _sound ?? (SoundTable) GetTable("#sound");
				_sound = table;
				return table;
			}
		}
		public static FootholdBuffTable FootholdBuff {
			get
			{
				var table = _footholdBuff ?? (FootholdBuffTable) GetTable("#foothold_buff");
				_footholdBuff = table;
				return table;
			}
		}
		public static BuildingMaterialsTable BuildingMaterials {
			get
			{
				var table = _buildingMaterials ?? (BuildingMaterialsTable) GetTable("#building_materials");
				_buildingMaterials = table;
				return table;
			}
		}
		public static FootholdResourceTable FootholdResource {
			get
			{
				var table = _footholdResource ?? (FootholdResourceTable) GetTable("#foothold_resource");
				_footholdResource = table;
				return table;
			}
		}
		/// <summary>
		/// The key spells out each capital letter of the property name on its own, giving "#i_a_p".
		/// A key written to match the name pattern of the others would not find this table.
		/// </summary>
		public static IAPTable IAP {
			get
			{
				var table = _iAP ?? (IAPTable) GetTable("#i_a_p");
				_iAP = table;
				return table;
			}
		}
		public static TokenTable Token {
			get
			{
				var table = _token ?? (TokenTable) GetTable("#token");
				_token = table;
				return table;
			}
		}
	}
}

namespace Common.Settings.TablesV3
{
	/// <summary>
	/// Rows describe up to two unlock conditions. Each condition has a type, an optional custom
	/// string id and a Json parameter array, and the two string sub-tables are fetched lazily from
	/// this table.
	/// </summary>
	public class AchievementTable : TableBase<AchievementTable.Row>
	{
		public class Row : TableRowBase
		{
			[JsonName(0)]
			public override int Id { get; set; }
			[JsonName(1)]
			public int Unlock1 { get; set; }
			[JsonName(2)]
			public int Custom1Id { get; set; }
			/// <summary>
			/// Looks up the row through the static PBSettingsV3.Achievement, not through the table
			/// that holds this row. Unlike the rumor and army chip lookups, there is no null check
			/// here, so a caller can test IsCustomString first.
			/// </summary>
			[JsonIgnore]
			public StringCustomTable.Row Custom1 { get { return PBSettingsV3.Achievement.StringCustom[Custom1Id]; } }
			[JsonName(3)]
			public Json Param1 { get; set; }
			[JsonName(4)]
			public int Unlock2 { get; set; }
			[JsonName(5)]
			public int Custom2Id { get; set; }
			[JsonIgnore]
			public StringCustomTable.Row Custom2 { get { return PBSettingsV3.Achievement.StringCustom[Custom2Id]; } }
			[JsonName(6)]
			public Json Param2 { get; set; }

			/// <summary>
			/// Counts conditions starting at 1 and stops at the first index whose type is not
			/// greater than zero. For example, Unlock1=3 and Unlock2=0 give 1, and Unlock1=0 with
			/// Unlock2=5 gives 0. The loop ends only when the name indexer yields null or a
			/// non-positive value past the last column.
			/// </summary>
			public int GetLockConditionNum
			{
				get
				{
					int count = 0;
					while (true)
					{
						if (GetUnlockType(count + 1) > 0)
							count++;
						else
							break;
					}
					return count;
				}
			}
			/// <summary>
			/// The column name is built from a lowercase prefix and the index, so index 2 reads
			/// "unlock2". A null value gives AchieveUnlockType.Default; any other value is cast to
			/// int and then to the enum.
			/// </summary>
			public AchieveUnlockType GetUnlockType (int index)
			{
				var value = this["unlock" + index];
				if (value != null)
				{
					return (AchieveUnlockType)((int) value);
				}
				return AchieveUnlockType.Default;
			}
			/// <summary>
			/// Parses the "param" column for this condition and forces the result to be treated as
			/// an array. The id is 1-based, so a column of [10,20] with id 2 returns 20. A null
			/// column returns null rather than an empty Json.
			/// </summary>
			public Json GetUnlockParamJson (int index, int id)
			{
				var value = this["param" + index];
				if (value != null)
				{
					var json = Json.Parse(value);
					json.IsArray = true;
					return json[id - 1];
				}
				return null;
			}
			/// <summary>
			/// Works the same way as GetUnlockParamJson but casts the element to int. A null column
			/// gives 0, which a caller cannot tell apart from a real 0 parameter.
			/// </summary>
			public int GetUnlockParam (int index, int id)
			{
				var value = this["param" + index];
				if (value != null)
				{
					var json = Json.Parse(value);
					json.IsArray = true;
					return (int) json[id - 1];
				}
				return 0;
			}
			/// <summary>
			/// Returns the element count of the parsed parameter array, or 0 when the column is
			/// null. This matches the 1-based range that GetUnlockParam accepts.
			/// </summary>
			public int UnlockParamNum (int index)
			{
				int output = 0;
				var value = this["param" + index];
				if (value != null)
				{
					var json = Json.Parse(value);
					json.IsArray = true;
					return json.Count;
				}
				return output;
			}
			/// <summary>
			/// Index 1 selects Custom1Id, and any other index, including 0 or 3, selects Custom2Id.
			/// An id of zero means the condition has no custom string.
			/// </summary>
			public bool IsCustomString (int index)
			{
				return (index == 1 ? Custom1Id : Custom2Id) != 0;
			}
			/// <summary>
			/// Uses the same index rule as IsCustomString, so any index other than 1 reads Custom2.
			/// </summary>
			public string GetCustomStr (int index)
			{
				if (index == 1)
					return Custom1.Msg;
				return Custom2.Msg;
			}
		}

		/// <summary>
		/// Unlike the static caches in PBSettingsV3, this cache belongs to each AchievementTable
		/// instance. The key nests the sub-table under the "#achievement" parent key.
		/// </summary>
		private StringAchievementTable _stringAchievement;
		public StringAchievementTable StringAchievement
		{
			get
			{
				var table = _stringAchievement ?? (StringAchievementTable) TableManager.GetTable("#achievement#string_achievement");
				_stringAchievement = table;
				return table;
			}
		}
		private StringCustomTable _stringCustom;
		public StringCustomTable StringCustom
		{
			get
			{
				var table = _stringCustom ?? (StringCustomTable) TableManager.GetTable("#achievement#string_custom");
				_stringCustom = table;
				return table;
			}
		}

		/// <summary>
		/// The arguments are given as (condition, row), which is the reverse of the row methods'
		/// (index, id) order. The loop turns the 0-based counter into the 1-based element index.
		/// For example, row 7 with param1 [3,5] gives [3,5] for GetUnlockParams(1,7). A null column
		/// gives an empty list.
		/// </summary>
		public List<int> GetUnlockParams (int seq, int id)
		{
			int num = this[id].UnlockParamNum(seq);
			List<int> output = new List<int>();
			for (int i = 0; i < num; i++)
			{
				int num2 = i + 1;
				output.Add(this[id].GetUnlockParam(seq, num2));
			}
			return output;
		}
		/// <summary>
		/// Builds the list the same way as GetUnlockParams but keeps each element as Json. This
		/// suits parameters that are not plain integers.
		/// </summary>
		public List<Json> GetUnlockParamsJson (int seq, int id)
		{
			int num = this[id].UnlockParamNum(seq);
			List<Json> output = new List<Json>();
			for (int i = 0; i < num; i++)
			{
				int num2 = i + 1;
				output.Add(this[id].GetUnlockParamJson(seq, num2));
			}
			return output;
		}

		/// <summary>
		/// Maps an id to message text and is fetched through the StringAchievement accessor above.
		/// </summary>
		public class StringAchievementTable : TableBase<StringAchievementTable.Row>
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
		/// Backs the Custom1 and Custom2 lookups, where a custom id stored on an achievement row
		/// selects the Msg shown for that condition.
		/// </summary>
		public class StringCustomTable : TableBase<StringCustomTable.Row>
		{
			public class Row : TableRowBase
			{
				[JsonName(0)]
				public override int Id { get; set; }
				[JsonName(1)]
				public string Msg { get; set; }
			}
		}
	}
}

namespace Common.Settings.TablesV3
{
	/// <summary>
	/// Has no rows of its own and acts only as a holder for three rumor sub-tables. It implements
	/// ITable directly so that TableManager can register it under "#act_sea".
	/// </summary>
	public class ActSeaTable : ITable
	{
		/// <summary>
		/// Any id returns the shared NullableRow.Instance rather than null. Because these members
		/// are explicit interface implementations, they can only be reached through an ITable
		/// reference.
		/// </summary>
		ITableRow ITable.this[int id] { get { return NullableRow.Instance; } }
		/// <summary>
		/// Adding rows is rejected with NotSupportedException, so any loader that pushes rows into
		/// this table fails instead of storing them.
		/// </summary>
		void ITable.AddRow (object row) { throw new System.NotSupportedException(); }
		/// <summary>
		/// Throws instead of returning false, so asking this container whether it holds a row is an
		/// error rather than a plain miss.
		/// </summary>
		bool ITable.ContainsRow (int id) { throw new System.NotSupportedException(); }

		public class RumorTable : TableBase<RumorTable.Row>
		{
			public class Row : TableRowBase
			{
				[JsonName(0)]
				public override int Id { get; set; }
				/// <summary>
				/// Stored as raw Json and not parsed here, so its structure is left to whatever
				/// code reads it.
				/// </summary>
				[JsonName(1)]
				public Json RumorSet { get; set; }
			}
		}
		public class RumorSetTable : TableBase<RumorSetTable.Row>
		{
			public class Row : TableRowBase
			{
				[JsonName(0)]
				public override int Id { get; set; }
				[JsonName(1)]
				public int TitleId { get; set; }
				/// <summary>
				/// Checks for a missing string row before reading Msg and returns null in that
				/// case. Each access indexes StringRumor twice and goes through the static ActSea
				/// accessor.
				/// </summary>
				[JsonIgnore]
				public string Title { get { return PBSettingsV3.ActSea.StringRumor[TitleId] != null ? PBSettingsV3.ActSea.StringRumor[TitleId].Msg : null; } }
				[JsonName(2)]
				public int Content { get; set; }
				[JsonName(3)]
				public int HeroId { get; set; }
				[JsonName(4)]
				public int Way { get; set; }
			}
		}
		public class StringRumorTable : TableBase<StringRumorTable.Row>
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
		/// The three caches below are fields of the ActSeaTable instance, and each fetches its
		/// sub-table on first read under a "#act_sea#..." key.
		/// </summary>
		private RumorTable _rumor;
		public RumorTable Rumor
		{
			get
			{
				var table = _rumor ?? (RumorTable) TableManager.GetTable("#act_sea#rumor");
				_rumor = table;
				return table;
			}
		}
		private RumorSetTable _rumorSet;
		public RumorSetTable RumorSet
		{
			get
			{
				var table = _rumorSet ?? (RumorSetTable) TableManager.GetTable("#act_sea#rumor_set");
				_rumorSet = table;
				return table;
			}
		}
		private StringRumorTable _stringRumor;
		public StringRumorTable StringRumor
		{
			get
			{
				// RumorSetTable.Row.Title depends on this accessor, so the string sub-table must
				// be registered under this exact key for titles to resolve.
				var table = _stringRumor ?? (StringRumorTable) TableManager.GetTable("#act_sea#string_rumor");
				_stringRumor = table;
				return table;
			}
		}
	}
}
namespace Common.Settings.TablesV3
{
	/// <summary>
	/// Rows hold a message id plus four float columns. The message text is resolved on demand from
	/// the nested string table.
	/// </summary>
	public class ArmyChipTable : TableBase<ArmyChipTable.Row>
	{
		public class Row : TableRowBase
		{
			[JsonName(0)]
			public override int Id { get; set; }
			[JsonName(1)]
			public int MsgId { get; set; }
			[JsonIgnore]
			public string Msg { get { return PBSettingsV3.ArmyChip.StringArmyChip[MsgId] != null ? PBSettingsV3.ArmyChip.StringArmyChip[MsgId].Msg : null; } }
			[JsonName(2)]
			public float Racial { get; set; }
			[JsonName(3)]
			public float Step { get; set; }
			[JsonName(4)]
			public float Img { get; set; }
			[JsonName(5)]
			public float Star { get; set; }
		}

		public class StringArmyChipTable : TableBase<StringArmyChipTable.Row>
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
		/// The cache is held per ArmyChipTable instance, but Row.Msg always reaches it through the
		/// static PBSettingsV3.ArmyChip table, not through the instance that owns the row.
		/// </summary>
		private StringArmyChipTable _stringArmyChip;
		public StringArmyChipTable StringArmyChip
		{
			get
			{
				var table = _stringArmyChip ?? (StringArmyChipTable) TableManager.GetTable("#army_chip#string_army_chip");
				_stringArmyChip = table;
				return table;
			}
		}
	}
}
