/*
 * Describes one battle to start. Only the four static factories create it; each calls the private
 * constructor to set the type and defaults, then sets the stage id or the opponent id for its
 * kind. GetBattleTeamJson builds a new Json from Friend and TargetId on every read.
 */
using System;

/// <summary>
/// 出戰選擇資料: 戰鬥種類、關卡或對手、助戰好友，以及戰鬥後要更新的旗標。
/// </summary>
public class BattleSelectData
{
    private BattleSelectData(BattleType type)
    {
        Type = type;
        Order = 1;
        // Empty rather than null, so the "t" entry is an empty string for PVE and rob battles,
        // which never set it.
        TargetId = string.Empty;
        // Each instance gets its own update flags.
        UpdateFlag = new ServerUpdateData();
    }

    /// <summary>戰鬥種類</summary>
    public BattleType Type { get; set; }

    /// <summary>關卡 (PVE)</summary>
    public int FootholdID { get; private set; }

    /// <summary>小關順序 (PVE, 從1開始)</summary>
    public int Order { get; set; }

    /// <summary>對手 (PVP)</summary>
    public string TargetId { get; private set; }

    /// <summary>助戰好友, 沒有時為 null</summary>
    public FriendData Friend { get; set; }

    /// <summary>戰鬥後畫面是否要向伺服器更新</summary>
    public ServerUpdateData UpdateFlag { get; set; }

    /// <summary>按下出戰時執行一次</summary>
    public Action ClickAction { get; set; }

    /// <summary>
    /// 出戰資料: "f" the helper's id (empty without one), "t" the opponent's id (empty for PVE).
    /// </summary>
    public Json GetBattleTeamJson
    {
        get
        {
            var json = new Json();
            // Without a helper, "f" is an empty string, not null.
            json["f"] = Friend != null ? Friend.Aid : string.Empty;
            json["t"] = TargetId;
            return json;
        }
    }

    public static BattleSelectData PVE(int footholdId)
    {
        var data = new BattleSelectData(BattleType.PVE);
        data.FootholdID = footholdId;
        return data;
    }

    public static BattleSelectData PVPCross(string userId)
    {
        var data = new BattleSelectData(BattleType.PVP_CROSS);
        data.TargetId = userId;
        return data;
    }

    public static BattleSelectData PVPCitadel(string aId)
    {
        var data = new BattleSelectData(BattleType.PVP_CITADEL);
        data.TargetId = aId;
        return data;
    }

    public static BattleSelectData PVPRob()
    {
        return new BattleSelectData(BattleType.PVP_ROB);
    }
}
