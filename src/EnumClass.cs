/*
 * Declares the shared integer codes the game uses for sounds, battle rules, card data, UI pages
 * and server-side categories, as plain enums with no behaviour. Most members carry explicit
 * values, so the numbers themselves are the contract: casts between int and these enums keep
 * working only while each value stays the same. Several enums give one value two names, and a few
 * rely on implicit numbering, where the order of declaration decides each value.
 */
using UnityEngine;

#region enum Class

public enum AudioID {
	/// <summary>
	/// Values are grouped by range: 2 to 20 for background music, 101 and 102 for video, 1001
	/// upward for UI clicks, 1201 upward for UI notices, 3001 upward for battle, 3100 and 3500
	/// upward for hits and damage tips, and 90000 upward for a further battle set. MapStart and
	/// ExBattle reuse 3001 and 3002, so they pick the same entries as StartBattlePVE and
	/// StartBattlePVP. No member has the value 1.
	/// </summary>
	NONE = 0
	//music
	, BG_Map = 2
	, BG_EditPage = 3
	, BG_Fight = 4
	, BG_Alliance = 5
	, BG_ResultWin = 6
	, BG_ResultLose = 7
	, BG_Market = 8
	, BG_DrawCard = 9
	, BG_BattleNormal1 = 10
	, BG_BattleNormal2 = 11
	, BG_BattleBoss1 = 12
	, BG_BattleBoss2 = 13
	, BG_MapBlue = 14
	, BG_MapRed = 15
	, BG_MapGreen = 16
	, BG_MapYello = 17
	, BG_MapFog = 18
	, BG_MapSea = 19
	, BG_City = 20

	//video
	, BG_MS1 = 101
	, BG_MS2 = 102

	//UI
	, Click1 = 1001
	, Click2 = 1002
	, Cancel = 1003
	, Replace = 1004
	, ReceiveReward = 1005
	, UnLock = 1006
	, InCrease = 1007
	, NumberRun = 1008
	, Skip = 1009

	//UI Notify
	, Sign = 1201
	, EnhanceGrant = 1203 //强化 传承
	, Left_Chain = 1205 //左边联动条
	, Office = 1206 //官职联动条
	, Awake = 1207 //觉醒
	, Evolution = 1208 //进化
	, Break = 1209 //突破
	, TimeLine = 1220
	, JigsawUnLock = 1228 //拼图解开
	, JigsawComplete  = 1229
	, DrawCardChip = 1230
	, DrawCardBlue = 1231
	, DrawCardRed = 1232

	//战斗
	, StartBattlePVE = 3001
	, StartBattlePVP = 3002
	, MapStart = StartBattlePVE
	, ExBattle = StartBattlePVP
	, NextStep = 3003
	, NextRound = 3004
	, UpGas = 3005
	, DownGas = 3006

	// 战斗相关
	, Boss = 3007
	, Puzzle_Dump = 3008
	, Puzzle_Rotat = 3009
	, Puzzle_Move = 3010
	, Puzzle_Put = 3011
	, PlayCh = 3012
	, Puzzle_LongPress = 3013
	, SelectTarget = 3014
	, Hits = 3015
	, Enemy_Dead = 3016
	, SelectSkillTarget = 3017

	, Attack_Fighter = 3018
	, Attack_Guard = 3019
	, Attack_Archer = 3020
	, Attack_Master = 3021
	, Attack_Pastor = 3022

	, Trail = 3023
	, Restore = 3024
	, CoreRestore = 3025
	, CoreHurt = 3026
	, UpCD = 3027
	, DownCD = 3028

	, AddBuilding = 3029
	, RemoveBuilding = 3030
	, CallArmy = 3031
	, RemoveBlock = 3032
	, AddFloor = 3033
	, ExchangeBlock = 3034
	, ChangeAttributeBlock = 3035
	, EnemyDropTreasure = 3036
	, BossTalk = 3037
	, OpenMainSkill = 3038
	, LevelUp = 3039
	, OpenMonsterSkill = 3040
	, AddBuff = 3041
	, AddDebuff = 3042

	//effect
	, Hurt_Normal = 3100
	, Hurt_MultiBoom = 3101
	, Hurt_SingleBoom = 3102
	, Hurt_Beam = 3104
	
	, Tip_Hurt = 3500
	, Tip_Critical = 3501
	, Tip_Miss = 3502
	, Tip_Restore = 3503

	//战斗新音效
	, CH = 90000
	, Put_Down = 90001
	, Warring = 90002
	, MonsterRemove = 90003
	, Drop = 90004
	, Attack_1 = 90005
	, Move = 90006
	, Attack_2 = 90007
	, Attack_3 = 90008
}

/// <summary>
/// Starts at 1, so a MapType field left at its default holds 0, which matches no member.
/// </summary>
public enum MapType
{
	NORMAL = 1//普通
	, ACTIVITY = 2//活动
	, MIST = 3//迷雾
}

/// <summary>
/// None is -1 rather than 0, so default(BattleResultType) is Lose; an unset result has to be
/// assigned None explicitly.
/// </summary>
public enum BattleResultType
{
	None = -1,
	Lose = 0,
	Win = 1,
	TimeOut = 2
}

/// <summary>
/// The default value 0 is PVE, not NONE; the tutorial and demo members are spaced by hundreds (101
/// to 103, 201 to 202, 301), apart from the battle modes 0 to 4.
/// </summary>
public enum BattleType {
	NONE = -1,
	PVE = 0,
	PVP_CROSS = 1,
	PVP_ROB = 2,
	PVP_CITADEL = 3,
	Tower = 4,
	//Guide
	TEACH_1 = 101,
	TEACH_2 = 102,
	TEACH_3 = 103,
	GUIDE_TASK_1 = 201,
	GUIDE_TASK_2 = 202,
	DEMO_1 = 301,
}

public enum GuideStep
{
	OPERATION_101 = 101,
	OPERATION_102 = 102,
	CBDIALOGU_1 = 103,
	CBDIALOGU_2 = 104
}

public enum StoryType {
	NONE = 0,
	//地图
	MAP = 1,
	// 主线
	MAIN_LINE = 2,
	// 英雄
	HERO = 3,
	// 特殊
	SPECIAL = 4,
	// 战斗中剧情
	BATTLE = 5
}

public enum StoryProgressType
{
	NONE = 0,
	START = 1,
	END = 2,
	// 战斗
	BATTLE = 3,
}

/// <summary>
/// Values 2, 3 and 7 have no member, so casting those numbers yields an unnamed PlayerKind; the
/// default 0 is USER.
/// </summary>
public enum PlayerKind{
	Nil = -1,
	USER = 0,
	HERO = 1,
	ARMY = 4,
	WEAPON = 5,
	BUILDING = 6,
		//神兽
	GODBEAST = 8,
	//神兽 没突破
	GODBEAST_NOBREAK = 9,

	SELL_ONLY = 10
}

/// <summary>
/// Has one member, valued 1; default(PlayerCamp) is 0, which has no name.
/// </summary>
public enum PlayerCamp {
	ReadyRemove = 1
}

/// <summary>
/// Racial members come in pairs per hundred, from 101/102 up to 401/402.
/// </summary>
public enum PlayerRacial
{
	Nil = 0,
	Racial1 = 101,
	Racial2 = 102,
	Racial3 = 201,
	Racial4 = 202,
	Racial5 = 301,
	Racial6 = 302,
	Racial7 = 401,
	Racial8 = 402,
	/// <summary>
	/// Enum.GetValues orders members by unsigned binary value, so All, stored as -1, comes after
	/// Racial8 in that list rather than first.
	/// </summary>
	All = -1
}

/// <summary>
/// TYPE_SWORD and TYPE_SPEAR are second names for Fighter (1) and Pastor (5), so comparing against
/// either name gives the same result.
/// </summary>
public enum PlayerSep1
{
	Nil = 0,
	Fighter = 1,
	Guard = 2,
	Archer = 3,
	Master = 4,
	Pastor = 5,
	TYPE_SWORD = Fighter,
	TYPE_SPEAR = Pastor
}

public enum EffectBufferKind
{
	Good = 0,
	Bad = 1,
	Poison = 2,
	Daze = 3
}

public enum EffectHurtKind
{
	NormalSmall = 0,
	NormalBig = 1,
	MultiBoom = 2,
	SingleBoom = 3,
	Beam = 4,
}

public enum EffectTrailKind
{
	NormalSmall = 0,
	NormalBig = 1,
	Beam = 2,
}

//如果修改这里, 记得修改PlayerAbilityRate
public enum PlayerAbility
{
	/// <summary>
	/// Hp, Atk and Def (1 to 3) share values with Lv and Born below, and equal Hp, Atk and Def in
	/// PlayerAbilityRate, so a cast between those two enums keeps these three stats; ToString on 1
	/// or 2 may return either of its names.
	/// </summary>
	Hp = 1,
	Atk = 2,
	Def = 3,
	// Positions in a card's server data (see PlayerDataType).
	CardId = 0,
	/// <summary>
	/// Lv, Born, BREAK, Awake and EvolutionBase equal LEVEL, BORN, BREAK, AWAKE and EVO in
	/// PlayerDataType (1, 2, 6, 7, 8), while Army takes 9, the value PlayerDataType calls TEC.
	/// </summary>
	Lv = 1,
	Born = 2,
	BREAK = 6,
	Awake = 7,
	EvolutionBase = 8,
	Army = 9,
}

public enum PlayerDollAction{
	Stop = 0,
	Wait = 1,
	Attack = 2,
	Hit = 3,
	NONE = 4
}

public enum BattleTargetType
{
	Core = 0,
	MapBlock = 1,
	Monster = 2,
	Data = 4,
	ShapeFactory = 5,
	ShapeBlock = 6
}

/// <summary>
/// The explicit int base matches the C# default; values run 0 to 26 without gaps.
/// </summary>
public enum BufferType : int
{
	// 被动技能
	Nil = 0,
	Passive = 1,

	Daze = 2,
	Poison = 3,

	// 每走1步新增1层
	NewBlockAddFloor = 4,

	UpShapeAttribute = 5,

	// 每次提升指定百分比的属性
	UpAbilityRate = 6,

	// 提升属性
	UpAbility = 7,

	// 自动恢复指定比率生命
	RestoreHp = 8,

	// 回合结束造成生命伤害
	Hurt = 9,

	// 回合开始更改属性
	ChangeAttribute = 10,

	AddGas = 11,

	AddCd = 12,

	// 回合开始产生新的BUFFER
	AddBuffer = 13,

	// 回合开始根据BUFFER从英雄身上撤销对应BUFFER
	RemoveBuffer = 14,

	AddFloor = 15,

	// 无视敌人防御
	IgnoreDef = 16,

	UpAttributeHurt = 17,

	// 免疫异常
	Immune = 18,

	// 无视奥义
	MainSkillImmune = 19,

	// 不死
	Deathless = 20,

	// 反击
	StrikeBack = 21,

	// 挑衅
	Taunt = 22,

	// 无视锁格
	IgnoreLock = 23,

	RunAway = 24,

	// 移除buffer的buffer
	Remove = 25,

	// 場地效果 (不會加到單位身上)
	場地效果 = 26,
}


/// <summary>
/// Infinite is 0, so a BufferLifeKind left at its default value means Infinite.
/// </summary>
public enum BufferLifeKind
{
	Infinite = 0,

	// 跟随自己
	Follow = 1,

	// 基于当前步数的回合内持续时间
	RoundTime = 2
}


/// <summary>
/// Numbered in two bands, 1 to 6 for turn and step phases and 101 to 108 for events on the unit
/// itself; PutDownSecret is 12 and sits between them, and Nil (0) is the default.
/// </summary>
public enum TimingType {
	Nil = 0,
	Update = 1,
	StepStart = 2,// 步数开始
	BeforeShiftMap = 3,
	MyRoundOver = 4, //玩家方回合结束 回合移除
	EnemyRoundOver = 5, //敌方回合结束 回合移除
	ClearStep = 6,
	Self_LeaveMap = 101,
	PutDownSecret = 12,
	Self_AfterAttack = 102, // 自己攻击后
	Self_AfterHurt = 103,//自己受到攻击伤害后
	Self_AfterDoRestore = 104,//自己执行恢复后
	Self_AfterRestore = 105, //自己受到恢复后
	Self_AfterKill = 106, //击杀后
	Self_AfterDoRemove = 107, //自己主动移除后
	Self_Cover = 108//被覆盖
	
}

/// <summary>
/// NONE is a second name for Nothing, so both read as 0, the default value.
/// </summary>
public enum BufferStateLevel
{
	Nothing = 0,
	Good = 1,
	Combo = 2,
	Bad = 3,
	NONE = Nothing
}

public enum FingerDirection{
	RD = 0,
	RU = 90,
	LU = 180,
	LD = 270
}
/// <summary>
/// Total is a second name for WholeAbility; both are 4.
/// </summary>
public enum BreakAbility{
	Hp = 1,
	Atk = 2,
	Def = 3,
	WholeAbility = 4,
	AttributeRate = 5,
	Total = WholeAbility,
}

public enum PlayerImageSize {
	Small = 0,
	Big = 1
}

/// <summary>
/// Members have no explicit values, so they are numbered 0 to 6 in declaration order; inserting or
/// reordering one changes the number of every later member.
/// </summary>
public enum PlayerInfoType {
	TotalAbility, // 總戰力
	Alliance, // 軍團
	CrossRank, // 巔峰PVP排名
	CrossLevel, // 巔峰PVP階級
	CrossHigherScore, // 巔峰PVP最高積分
	PuzzleProcess,   // 拼圖進度
	TimeLineEven
}

/// <summary>
/// Values skip (3 to 13, 13 to 20, 24 to 35), so this enum cannot be walked as a dense range of
/// integers.
/// </summary>
public enum PlayerAbilityRate
{
    Hp = 1,
    Atk = 2,
    Def = 3,
    Restore = 13,
    Crits = 20,
    CritsHurt = 21,
    AddFinalPower = 22,
    SubFinalHurt = 23,
    Gas = 24,
	DodgeRate = 35,
    HitRate = 37,
    StrikeBackRate = 38
}

/// <summary>
/// ATTRIBUTE_FIRE and ATTRIBUTE_DARK are second names for Blue (1) and Yellow (4); the colour names
/// run 1 to 4 and SecretSquare is 5.
/// </summary>
public enum PlayerAttribute
{
	Nil = 0,
	Blue = 1,
	Red = 2,
	Green = 3,
	Yellow = 4,
	SecretSquare = 5,
	ATTRIBUTE_FIRE = Blue,
	ATTRIBUTE_DARK = Yellow
}
/// <summary>
/// Numbered 0 to 10 without gaps. Here HP, DEF and ATK are 3, 4 and 5, unlike PlayerAbility where
/// Hp, Atk and Def are 1, 2 and 3, so a direct cast between the two enums does not carry these
/// stats across.
/// </summary>
public enum PlayerDataType {
	CONFIG = 0,
	LEVEL = 1,
	BORN = 2,
	HP = 3,
	DEF = 4,
	ATK = 5,
	BREAK = 6,
	AWAKE = 7,
	EVO = 8,
	TEC = 9,
	LOCK = 10,
}

public enum ShapeArmyKind
{
	Nil = 0,
	Hero = 1,
	Army = 2,
	Weapon = 3,
	VirtualWeapon = 4
}

public enum SkillType
{
	// 被动技能
	Passive = 1,

	// 主动技能
	Active = 2,

	//解鎖技能
	Open = 3
}

/// <summary>
/// Friend and TeamCheck take 0 and 1 by position; NoFriend is set to 3, so 2 has no name.
/// </summary>
public enum BattleReadyUIType {
	Friend,
	TeamCheck,
	NoFriend = 3
}

public enum MessageConfirmType {
	BUY,
	USE
}

public enum PromotionEventType{
	TIMES_UP,
	TIME_COUNTDOWN_UPDATE
}

public enum MallEventType{
	TIME_COUNTDOWN_UPDATE,
	TIME_OUT
}

public enum LoginRewardEvenType{
	Update_Flag = 1
}

public enum WeaponsEventType{
	CLIKC,
	CANCEL
}

public enum WeaponStatus{
	ATK = 1,
	DEF = 2,
	CD_TIME = 4
}

public enum CardPackEventType{
	BIGCARD_CLOSE
}

public enum PlayerBigCardEventType{
	Update_Lock = 1
}

public enum ResourceBagType
{
	SOUL = 1,
	OFFICE = 2,
	CLIP = 3,
	BOOK = 4,
	ENHANCE = 5,
	BUILDING = 6,
	OTHER = 7
}

public enum ExpExchangeType
{
	Enhance = 1,
	ItemUp = 2
}

public enum TopBarObj
{
	TopBarReturnObj = 0,
	TopBarGoldObj = 1,
	TopBarMoneyObj = 2,
	TopBarStaminaObj = 3,
	TopBarLevelObj = 4
}

public enum StoreType
{
	RESTORE_STAMINA = 1,
	ADD_CROSS = 4,
	ADD_INTERNAL = 5,
	ROB_PROTECT = 6,
	BUY_RESOURCE = 7
}

public enum WarDegree
{
	Normal = 1,
	Hard = 2,
	VeryHard = 3
}

/// <summary>
/// Two pairs share values: NORMAL and ATTACK are 0, FIGHT and DEFENSE are 1. A switch cannot hold
/// separate cases for both names of one value, and ToString may return either name.
/// </summary>
public enum CrossUIType
{
	NORMAL = 0,
	FIGHT = 1,
	ATTACK = 0,
	DEFENSE = 1
}

public enum FriendReqType
{
	BATTLE = 1,
	DIPLOMACY = 2,
	PVP = 3,
	CITADEL = 4,
	UNREQUITED = 5
}

/// <summary>
/// NORMAL is a second name for FRIEND; both are 0, the default value.
/// </summary>
public enum FriendshipType
{
	FRIEND = 0,
	FOLLOW = 1,
	STRENGE = 2,
	PVP = 3,
	MYSELF = 4,
	CITADEL = 5,
	UNREQUITED = 6,
	NORMAL = FRIEND
}

public enum FriendItemType
{
	ADD = 0,
	DELETE = 1
}

public enum EnhanceUpStepType
{
	Step1 = 1,
	Step2 = 2
}

public enum EnhanceUpPageType
{
	Enhance = 1,
	ItemUp = 2
}

public enum TecPanelType
{
	LOCK = 0,
	ENHANCE = 1,
	EVOLUTION = 2,
	MAX = 3
}

public enum EvolutionResultType
{
	Normal = 1,
	SP_Break = 3,
	SP_Awake = 4
}

public enum EvolutionResultStatus
{
	Null = 0,
	Evo = 1,
	Evo_Break = 2,
	Break = 3,
	Awake = 4
}

public enum DrawCardType
{
	ONE_CARD = 1,
	TEN_CARDS = 2
}

public enum OfficeBuffType
{
	OPERATION = 1,
	TIME = 2
}

public enum SortMsgType
{
	NONE = 0,
	NORMAL = 1,
	FRIEND = 2,
	FRIEND_BATTLE = 3,
	ARMY = 4,
	STAR = 5
}

public enum DrawCardBg
{
	None = 0,
	DrawCard = 1
}

/// <summary>
/// Sort keys are grouped by tens: 1 to 14, 21 to 25, 31 to 33 and 41 to 47; 8 and 9 have no member.
/// </summary>
public enum SelectSort
{
	NONE = 0,
	STAR = 1,
	LEVEL = 2,
	MAIN_NAME = 3,
	TOTAL_ABILITY = 4,
	ATK = 5,
	DEF = 6,
	TIME = 7,
	ATTRIBUTE = 10,
	BREAK = 11,
	NAME = 12,
	EVOLUTION = 13,
	TYPE = 14,
	//碎片
	F_SCORE = 21,
	F_LAST_TIME = 22,
	F_STAR = 23,
	F_LV = 24,
	F_TOTAL_ABILITY = 25,
	//陣容使用
	ARMY_RACIAL = 31,
	ARMY_STAR = 32,
	ARMY_LV = 33,
	// 星數
	STAR_ALL = 41,
	STAR_1 = 42,
	STAR_2 = 43,
	STAR_3 = 44,
	STAR_4 = 45,
	STAR_5 = 46,
	STAR_OTHER = 47
}

/// <summary>
/// STRONG is -1, below NONE at 0, so ordering comparisons place it first.
/// </summary>
public enum RobWeakStatus{
	STRONG = -1,
	NONE = 0,
	NORMAL = 1,
	DOUBLE = 2
}

public enum OfficePointItemType{
	POLICE = 1,
	SKILL = 2,
	ARMY = 3,
	BUSINESS = 4,
	FARM = 5,
	BLACK_MARKET = 6
}

public enum CollectionEvenType{
	CLICK_MENU
}
public enum CrossDataType
{
	NONE = 0,
	CROSS_MAIN_UPDATE = 1
}

public enum CrossRankUpdateType
{
	MAIN = 0,
	USER = 1,
	TOTAL = 2
}
public enum RobDataType
{
	NONE = 0,
	ROB_STEP_UPDATE = 1,
	ROB_USER_UPDATE = 2,
	ROB_STATUS_UPDATE = 3,
	ROB_RP_STATUS_UPDATE = 4,
	ROB_POINT_UPDATE = 5,
	LOCK_UPDATE = 6,
	LOCK_TIME_UPDATE = 7,
}
public enum RobStep{
	NORMAL = 1,
	FIGHTING = 2,
	LOCK = 3
}

public enum RobBattleTyp{
	NORMAL = 0,
	REVENGE = 1,
	RANDOM_TARGET = 2,
	MATCH_TARGET = 3
}

public enum CrossRpStatus{
	LOSE = 0,
	WIN = 1,
	ING = 2
}

public enum CrossStep{
	NORMAL = 1,
	FIGHTING = 2,
	REWARDS = 3
}
public enum RobTargetStatus{
	GIVEUP = 0,
	LOCK = 1
}
public enum RobKillStatus{
	NO = 0,
	YES = 1,
	KILLED = 2
}
public enum RPCReceiveProtocol{
	CHAT = 0,
	SYS_MSG = 1,
	CARD_BROAD = 2
}

public enum RPCSendProtocol{
	LOGIN = 0,
	CHAT = 1
}

public enum LongPollingType{
	NONE = 0,
	CROSS_USER = 1,
	CROSS_REPORT = 2,
	ROB_USER = 3
}

public enum CrossRankRewardType
{
	TOTAL = 0,
	AREA = 1,
	TOKEN = 2
}

public enum FhActiveBattleType
{
	Nil = -1,
	RESOURCE_HALF = 1,
	EXP_UP = 2,
	TREASURE_UP = 3,
	CHIP_UP = 4,
	HELP_UP = 5
}
public enum FootholdActivityType
{
	Nil = -1,
	All = 0,
	SOUL_BLUE = 1,
	SOUL_RED = 2,
	SOUL_GREEN = 3,
	SOUL_YELLOW = 4,
	MEAT_BLUE = 5,
	MEAT_RED = 6,
	MEAT_GREEN = 7,
	MEAT_YELLOW = 8,
	MONEY = 9,
	ATK_RED = 10,
	HP_GREEN = 11,
	DEF_YELLOW = 12,
	ARMY_CHIP__BLUE = 13,
	ARMY_CHIP_RED = 14,
	ARMY_CHIP_GREEN = 15,
	ARMY_CHIP_YELLOW = 16,
	EVENT_KEY = 17,
	EVENT_TOKEN = 18
}

public enum FootholdBuffUnit
{
	Nil = -1,
	Absolute = 1,
	Percentage = 2
}

public enum FootholdBuffType
{
	Nil = -1,
	Office = 1,
	HeroUpAbility = 2,
	ArmyUpAbility = 3,
	Money = 4
}

public enum FootholdInnClickType
{
	Nil = -1,
	ACHIEVE = 1,
	BUY = 2
}

public enum FootholdTreasureType
{
	Nil = -1,
	GOLD = 1,
	SILVER = 2,
	COPPER = 3
}

/// <summary>
/// None is a second name for All (0); ActivityBattle is 111, well outside the 1 to 10 run.
/// </summary>
public enum FootholdType
{
	Nil = -1,
	All = 0,
	MainBattle = 1,
	Recruit = 2,
	TreasureBattle = 3,
	Show = 4,
	BuyBuff = 5,
	Inn = 6,
	AllianceBattle = 7,
	RemainBattle = 8,
	HeroBattle = 9,
	Resource = 10,
	ActivityBattle = 111,
	None = All
}

public enum JigsawDegree
{
	NONE = 0,
	NORMAL = 1,
	HARD = 2,
	EXTREME = 3
}

public enum JigsawType
{
	NONE = 0,
	MAIN = 1,
	SUB = 2,
	BOSS = 3
}

public enum JigsawDataType
{
	NONE = 0,
	FH_INN_UPDATE = 1,
	FH_RECRUIT_UPDATE = 2,
	FH_BUFF = 3,
	FH_RESOURCE = 4
}

public enum InAppPurchaseType
{
	ALL = 0,
	GOLD = 1,
	PACKAGE = 2
}

public enum GamePlatform
{
	Unknown = 0,
	Google = 1,
	Apple = 2
}

/// <summary>
/// Declared from highest to lowest with values 6 down to 1, so a greater value means a higher
/// level; NONE is -1.
/// </summary>
public enum ProbabilityType{
	NONE = -1,
	VERY_HIGH = 6, 
	HIGH = 5,
	NORMAL = 4,
	LITTLE_LOW = 3,
	LOW = 2,
	VERY_LOW = 1
}

/// <summary>
/// Implicitly numbered 0 to 4 in declaration order.
/// </summary>
public enum BattleTipKind {
	Hurt,
	Restore,
	HurtCritical,
	HurtMiss,
	Gas
}

/// <summary>
/// MoveCenter and MoveUp01 are 0 and 1; MoveOut01 restarts at 11, so MoveOut06 is 16, and
/// MoveOutCritical01 restarts at 21, so MoveOutCritical06 is 26. The tens digit separates the three
/// families.
/// </summary>
public enum TipMoveType {
	MoveCenter,
	MoveUp01,

	MoveOut01 = 11,
	MoveOut02,
	MoveOut03,
	MoveOut04,
	MoveOut05,
	MoveOut06,

	MoveOutCritical01 = 21,
	MoveOutCritical02,
	MoveOutCritical03,
	MoveOutCritical04,
	MoveOutCritical05,
	MoveOutCritical06
}

public enum CheckConfirmType{
	OneTime = 0,
	OneDay = 1
}

public enum CheckConfirmMethod{
	OfficePointForOffice = 0,
	OfficePointForRob = 1,
	Donate = 2,
	DonateWithEnhance = 3,
	ActivityFirstInGame = 4,
	FallingOfficeSOP = 5
}

public enum BuffRegionType
{
    Nil = -1,
    Global = 1,
    Area = 2
}

/// <summary>
/// None and Null are both second names for Nil (0).
/// </summary>
public enum TreasureType
{
	Nil = 0,
	Type1 = 1,
	Type2 = 2,
	Type3 = 3,
	None = Nil,
	Null = Nil
}

/// <summary>
/// Implicitly numbered 0 to 9, so the order of declaration fixes each value.
/// </summary>
public enum BattleEventType
{
	Hp,
	Ch,
	SelectMonster,
	RemoveFollowBuffer,
	BufferUpdateLifeTime,
	MonsterSetSkill,
	Money,
	Treasure,
	Step,
	Round,
}

/// <summary>
/// 9 has no member, and SelectOne is 1000, far apart from the other values.
/// </summary>
public enum BattleActionKind{
	Attack = 0, // 攻击
	Restore = 1, // 恢复
	AddGas = 2, // 增加攻击分段
	AddCD = 3, // 增加下一次攻击CD
	ChangeAttribute = 4, //变更属性
	AddBuffer = 5, // 增加buffer
	AddHp = 6, // 增加HP(主要用于主角所受的HP伤害扣除和增加)
	AddFloor = 7, // 增加气泡
	AddBuilding = 8,
	Remove = 10,// 移除
	Reset = 11, // 重置
	Call = 12, // 出场
	Exchange = 13,// 交换坐标
	MapMove = 14,// 移动
	SelectOne = 1000// 选择技能对象
}

/// <summary>
/// Hurt and AddBuffer follow Attack as 1 and 2; Trail is 4, and Other, following it, is 5, so 3 has
/// no name.
/// </summary>
public enum BattleEffectType{
	Attack = 0,
	Hurt,
	AddBuffer,
	Trail = 4,
	Other,
}

/// <summary>
/// NONE is -1, so default(SID) is test (0).
/// </summary>
public enum SID{
	NONE = -1,
	test=0,
	Stage1 = 1,
	Stage2 = 2,
	LoginController = 3,
	MainMenuController = 4,
	MainController = 5,
	MainMenuTop = 6,
	WarController = 7,// 地圖
	CityController = 8,// 城市廣場
	TeamController = 9, // 陣容
	EditController = 10,// 編輯
	EnhanceController = 11,// 強化
	GrantController = 12, // 傳承
	FireController = 13,//出售
	EvolutionController = 14,// 進化神殿
	PlayerListController = 15, // 英雄
	DiplomacyMenuController = 16,
	FightMenuController = 17,
	PalaceMenuController = 18,
	CardPackController = 19,
	DevelopController = 20,
	CitadelController = 21,
	BattleController = 22,
	BVController = 23,
	OfficeController = 24,// 識才
	MarketController = 25,// 市場
	MapController=26,//宇宙
	JigsawController=27,
	TechnologyController = 28,
	BattleReadyController = 29,
	MailController = 30,
	CrossController = 31,
	DiplomacyController = 32, // 外交詳細
	CollectionController = 33,
	HeroExchangeController = 34,
	RobController = 35,
	TimelineController = 36,
	Dialogue = 37,
	GuideBookController = 38,
	AllianceController = 39,
	MarketDepositController = 40
}

/// <summary>
/// START is declared last but holds 0, so it is both the default value and the lowest step.
/// </summary>
public enum TutorialStep
{
	BATTLE_1 = 1,
	BATTLE_2 = 2,
	DRAW_CARD = 3,
	EDIT_TEAM = 4,
	MAP = 5,
	BATTLE_3 = 6,
	NAME = 7,
	START = 0
}

public enum GuideType
{
	TALKING = 1,
	GUIDE = 2,
	NAME = 3,
	DIALOGUE = 4
}


#endregion
