/*
 * Declares contracts that let callers drive timers, chained coroutines, achievement entries,
 * diplomacy and enhancement pages, resource items, stories and technology panels without knowing
 * the concrete classes. It also declares a plain struct and an item-type enum. The timer and
 * coroutine interfaces return their own type from their setup calls, so configuration can be
 * written as one chain. Story and technology steps return IEnumerator, so they can run inside a
 * Unity coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

	//Scripts/interface/
public interface ITimer
{
    float totalSeconds { get; set; }
    
    bool pause { get; set; }
    
    bool isStarted { get; }
    
    bool isStopped { get; }
    
    /// <summary>
    /// Each registration method returns the timer, so callbacks can be stacked, as in
    /// timer.On1Second(a).OnCompleted(b).Start(); every callback receives a float.
    /// </summary>
    ITimer On1Second(Action<float> callback);
    
    ITimer OnInterval(float sec, Action<float> callback);
    
    ITimer OnCompleted(Action<float> callback);
    
    ITimer OnCircle1Second(Action<float> callback);
    
    ITimer OnCircleInterval(float sec, Action<float> callback);
    
    ITimer OnCircleCompleted(Action<float> callback);
    
    /// <summary>
    /// The delay is in seconds and defaults to 0; Start also returns the timer.
    /// </summary>
    ITimer Start(float delaySec = 0);
    
    void Remove();
    
    void RemoveEvent(Action<float> callback);
}
/// <summary>
/// Extends the non-generic IEnumerator, so an instance can be yielded or passed wherever a plain
/// IEnumerator is expected, while adding pause, stop and chaining.
/// </summary>
public interface IEnumeratorV2 : System.Collections.IEnumerator
{
    bool isDone { get; }
    
    bool pause { get; set; }
    
    /// <summary>
    /// The force flag defaults to true.
    /// </summary>
    void Stop(bool force = true);
    
    /// <summary>
    /// Returns Unity's Coroutine handle rather than the interface, so it ends a chain; target is
    /// optional and null by default.
    /// </summary>
    Coroutine Start(object target = null);
    
    IEnumeratorV2 Then(IEnumerator routine);
    
    /// <summary>
    /// This overload takes a factory, a Func&lt;IEnumerator&gt;, instead of an already-created
    /// routine; each Then method returns IEnumeratorV2, so steps can be chained.
    /// </summary>
    IEnumeratorV2 Then(Func<IEnumerator> routine);
    
    IEnumeratorV2 ThenAction(Action action, float delay = 0f);
    
    IEnumeratorV2 ThenWaitTime(float time);
    
    IEnumeratorV2 ThenWaitFrame(int frame);
    
    /// <summary>
    /// ThenParallel and ThenSerial each have four overloads, taking a params array or an IList, of
    /// routines or of factories.
    /// </summary>
    IEnumeratorV2 ThenParallel(params System.Collections.IEnumerator[] routines);
    
    IEnumeratorV2 ThenParallel(IList<System.Collections.IEnumerator> routines);
    
    IEnumeratorV2 ThenParallel(params Func<IEnumerator>[] routines);
    
    IEnumeratorV2 ThenParallel(IList<Func<System.Collections.IEnumerator>> routines);
    
    IEnumeratorV2 ThenSerial(params System.Collections.IEnumerator[] routines);
    
    IEnumeratorV2 ThenSerial(IList<System.Collections.IEnumerator> routines);
    
    IEnumeratorV2 ThenSerial(params Func<IEnumerator>[] routines);
    
    IEnumeratorV2 ThenSerial(IList<Func<System.Collections.IEnumerator>> routines);
}
public interface IAchieve
{
    /// <summary>
    /// Receives all of an entry's data in one call, including a list of Json parameters and a
    /// custom string.
    /// </summary>
    void init(int id, int index, List<Json> param, int server, bool solve, string customStr);
    
    AchieveUnlockType AchieveType { get; }
    
    string ConditionStr { get; }
    
    int PatternId { get; }
    
    bool Hyperlink { get; }
    
    void ClickGo();
}
public interface IDiplomacyPage
{
    void Show();
    
    void Hide();
    
    void UpdateList();
    
    void SortList();
    
    void SearchMember();
    
    Assets.Common.Scripts.Datas.UIData.DiplomacyPageType PageType { get; }
    
    bool SearchMode { get; }
}
public interface IEnhanceUp
{
    EnhanceUpPageType PageType { get; }
    
    int CurrentResource { get; set; }
    
    void GoEnhanceUp();
    
    void UpdatelCalculate();
    
    void OnChangePlayer();
    
    void Show();
    
    void Hide();
}
public interface IResourceItem
{
    int Count { get; set; }
    
    ResourceItemType ResourceType { get; }
    
    string ResourceName { get; }
    
    void AddToResource();
    
    void ShowTip(GameObject parent);
    
    string UsingTypeName { get; }
    
    string UsingTypeMsg { get; }
    
    string UsingDescriptionMsg { get; }
    
    GameObject AddIconObj(GameObject parent, object[] param = null);
    
    GameObject AddSmallCardObj(GameObject parent, object[] param = null);
    
    GameObject AddBigCardObj(GameObject parent, object[] param = null);
}
public interface IStory
{
    IEnumerator PlayStory();
    
    IEnumerator GoNext();
    
    void Skip();
}
public interface ITechology
{
    Assets.Common.Scripts.Datas.UIData.TechnologyMainStruct TecMainStruct { get; set; }
    
    TecPanelType PanelType { get; }
    
    string Title { get; }
    
    string ArmyName { get; }
    
    string[] StrLockTip { get; }
    
    string[] StrSkill { get; }
    
    string StrDistance { get; }
    
    string[] StrAttribute { get; }
    
    bool[] ShowArrow { get; }
    
    string ResourceTitle { get; }
    
    string BtnName { get; }
    
    bool BtnMode { get; }
    
    string PlayerLevelNeed { get; }
    
    IResourceItem[] NeedResourceItems { get; }
    
    IEnumerator OnEnter();
}
/// <summary>
/// A struct, so assignment and passing copy all five fields; changing a copy leaves the original as
/// it was.
/// </summary>
public struct LadderStruct
{
    public int Ladder;
    public int Donate;
    public int NextDonate;
    public int NeedDonate;
    public bool Max;
}
//End of Scripts/interface/
//Scripts/Config/
public enum ResourceItemType
{
    /// <summary>
    /// -1 marks no type; 0 has no member, so default(ResourceItemType) is an unnamed value.
    /// </summary>
    NONE = -1,
    /** 金钱徽记 */
    GOLD = 1,
    /** 苔光石 */
    MONEY = 2,
    /** 体力 */
    STAMINA = 3,
    STAMINA_EXTRA_TIME = 4,
    /** 英雄卡(个) */
    CARD = 5,
    /** 星卡小宝箱 */
    CARD_SET = 6,
    /** 神兽(个) */
    MONSTER = 7,
    /** 神兽小宝箱 */
    MONSTER_SET = 8,
    /** 英雄升级珠（个） */
    ITEM_UP = 9,
    /** 英雄升级珠小宝箱 */
    ITEM_UP_SET = 10,
    /** 经验 */
    EXP = 11,
    CROSS_KEY = 12,
    SEAL_EXTRA_TIME = 13,
    /** 蒂亚结晶 */
    SOUL = 14,
    /** 蒂亚结晶宝箱 */
    SOUL_SET = 15,
    /** 友情点 */
    FRIEND_STONE = 16,
    /** 识才点 */
    OFFICE_POINT = 17,
    //蓝图
    BOOK = 18,
    INTERNAL = 19,
    INTERNAL_EXTRA_TIME = 20,
    PACKAGE = 21,
    JIGSAW = 22,
	/// <summary>
	/// Numbering jumps from 22 to 24 here and later from 40 to 42, so 23 and 41 have no name.
	/// </summary>
	WEAPON = 24,
	LIGHT_STONE = 25,
	FOOD_SET = 26,
	ATTRIBUTE_FOOD = 27,
	ATTRIBUTE_ITEM_UP = 28,
	FOOD = 29,
	ARMY_CHIP = 30,
	AWAKE = 31,
	BUFF = 32,
	COMMON_CHIP = 33,
	EVENT_KEY = 34,
	HERO_CHIP = 35,
	CARD_SLOT = 36,
	CONSUME = 37,
	OFFICE_SKILL = 38,
	ROB_POINT = 39,
	ROB_POINT_EXTRA_TIME = 40,
	OFFICE_POINT_TIME = 42,
	WISH_STONE = 43,
	BUILDING_MATERIALS = 44,
	BUILDING_MATERIALS_SET = 45,
	ROB_PROTECT = 46,
	TOKEN = 47,
	/// <summary>
	/// After 48, the next value is ARMY at 1000.
	/// </summary>
	FRIEND_SLOT = 48,
	/** 兵种(个) */
	ARMY = 1000,
	/// <summary>
	/// CROSS_POINT and INTERNATIONAL_POINT are second names for CROSS_KEY (12) and INTERNAL (19).
	/// ToString on those values may return either name, and a switch can use only one name from
	/// each pair.
	/// </summary>
	CROSS_POINT = CROSS_KEY,
	INTERNATIONAL_POINT = INTERNAL,
}
//End of Scripts/Config/
