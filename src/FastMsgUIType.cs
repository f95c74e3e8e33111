/*
 * Declares shared enums and small interfaces: numeric buff action codes, colour names, match,
 * message and network states, UI effect names, web view layout options, build status update kinds,
 * vegetable kinds and login platforms. Several enums give two names the same number.
 */
using UnityEngine;

/// <summary>
/// Values are explicit and sparse, and related names share a hundreds block (RestoreHp variants are
/// 201 to 203), so casting an unlisted int yields an unnamed value rather than an error.
/// </summary>
public enum BufferActionId
{
    AddGas = 1,
    IgnoreDef = 2,
    UpAttributeHurt = 4,
    Daze = 5,
    Poison = 6,
    Deathless = 9,
    StrikeBack = 15,
    Taunt = 16,
    IgnoreLock = 18,
    RunAway = 19,
    BID20 = 20,
    UpAbilityRate = 101,
    UpAbilityRateMK2 = 102,
    UpAbilityRateMK3 = 103,
    UpAbilityRateMK4 = 104,
    UpAbilityRateMK5 = 105,
    UpAbilityRateMK6 = 106,
    UpAbilityRateMK7 = 107,
    BufferID108 = 108,
    BufferID109 = 109,
    BufferID111 = 111,
    RestoreHp = 201,
    RestoreHpMk2 = 202,
    RestoreHpMk3 = 203,
    UpAbility = 301,
    UpAbilityWithGrid = 311,
    ChangeAttribute = 401,
    ChangeAttributeMk2 = 402,
    ChangeAttributeMk3 = 403,
    BufferID404 = 404,
    AddBuffer = 501,
    AddBufferMk2 = 502,
    BufferID503 = 503,
    BufferID504 = 504,
    BufferID505 = 505,
    BufferID506 = 506,
    AddCd = 601,
    AddCdMk2 = 602,
    BufferID603 = 603,
    BufferID604 = 604,
    BufferID701 = 701,
    BufferID702 = 702,
    Hurt = 801,
    BufferID802 = 802,
    BufferID803 = 803,
    BID901 = 901,
    BID1001 = 1001,
    BID1004 = 1004,
    BID1101 = 1101,
    BID1301 = 1301,
}

/// <summary>
/// Gray and Grey are separate members with values 3 and 5, so they do not compare equal.
/// </summary>
public enum ColorEnum
{
    Black,
    Blue,
    Cyan,
    Gray,
    Green,
    Grey,
    Magenta,
    Red,
    White,
    Yellow,
}

public interface IGameDatas
{
    void Clear();
}

public interface IResourceID : IResourceItem
{
    int ItemID { get; }
    int OwnAmount { get; }
    int Disparity { get; }
}

public interface ITimerCircle : ITimer
{
    ITimer Circle(float sec);
}

/// <summary>
/// HasSymbolAndMatch is 3, the bitwise OR of HasSymbol (1) and HasMatch (2).
/// </summary>
internal enum MatchState
{
    HasSymbol = 1,
    HasMatch = 2,
    HasSymbolAndMatch = 3,
}

public enum MessageEventType
{
    ENTER,
    CANCEL,
    SELECT_1,
    SELECT_2,
    SELECT_3,
}

public enum NetStatus
{
    READY,
    BUSY,
}

public enum UguiFxName
{
    None,
    Gray,
    Dizzy,
    Poison,
    /// <summary>
    /// Normal aliases None, so both are 0 and cannot be told apart at runtime.
    /// </summary>
    Normal = None,
}

public enum UniWebViewOrientation
{
    Portrait, 
    LandScape
}

public enum UniWebViewTransitionEdge
{
    None,
    Top,
    Left,
    Bottom,
    Right
}

/// <summary>
/// Numbering starts at 1, so the default value 0 has no name.
/// </summary>
public enum UpdateBuildStatusType
{
    MAIL = 1,
    TIMESTAMP = 2,
    FH_BATTLE_ACTIVITY = 3,
    OCEAN_ACTIVITY = 4,
    LOCAL_NOTIFICATIONS = 5,
}

public enum VegetableType
{
    Bulb,
    Grain,
    Fruit,
    Plant,
    Squash,
}

public enum LoginPlatform
{
    Guest = 0,
    Facebook = 1,
    /// <summary>
    /// Device aliases Guest, so both are 0.
    /// </summary>
    Device = Guest,
}
