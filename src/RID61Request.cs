/*
 * Sends a host player id and a sacrifice payload for request 61 and, offline, fakes the result.
 * That result is experience scaled by a random multiplier, capped at the maximum level for the
 * player's Born value, plus a random cost. DebugExp is static and is the base of the gained
 * experience, so it must be set before GetDebugData runs.
 */
using System;
using Common.Players;
using Common.Settings;

public class RID61Request : Engine.Net.BaseRequestV2
{
    public static double DebugExp;
    public RID61Request(string hostPlayerId, Json sacrifice)
    {
        this.HostPlayerId = hostPlayerId;
        this.Sacrifice = sacrifice;
        Json sendData = new Json();
        sendData.IsArray = true;
        sendData[0] = hostPlayerId;
        sendData[1] = sacrifice;

        this.SingleValue = sendData;
    }

    #region [RID]
    [JsonIgnore]
    public override int Rid { get { return 61; } }
    public string HostPlayerId { get; set; }
    public Json Sacrifice { get; set; }

    public override Json GetDebugData()
    {
        Json unit = new Json() { IsArray = true };
        unit[0] = Rid;
        unit[1] = 0;
        Json content = new Json();
        unit[2] = content;

        string[] hitScoreParms = new string[] { "1", "1.25", "2.5" };
        double hitScoreParm = double.Parse(hitScoreParms[RandomEx.GetInt(0, 2)]);
        // For example, a DebugExp of 400 with the 1.25 multiplier gives an acqExp of 500.
        int acqExp = Convert.ToInt32(DebugExp * hitScoreParm);
        int sacrificeCost = RandomEx.GetInt(500, 1000);

        // The host player must be found in PlayerData, because its Born value drives both the
        // level lookup and the cap.
        PlayerDB playerDB = Common.Data.PBDatas.PlayerData.GetPlayerByPlayerId(this.HostPlayerId);
        int level = PBSettingsV3.Level.GetLevelByExp(playerDB.Born, acqExp);
        // 超過滿等
        if (level >= PBSettingsV3.Fixed.GetMaxBornLevel(playerDB.Born))
        {
            level = PBSettingsV3.Fixed.GetMaxBornLevel(playerDB.Born);
            // When the level is capped, the experience is reset to that level's experience, so the
            // level and the experience agree.
            acqExp = PBSettingsV3.Level.GetExp(playerDB.Born, level);
        }

        content.IsArray = true;
        content[0] = hitScoreParm.ToString();
        content[1] = acqExp;
        Json pay = new Json();
        pay.IsArray = true;
        pay[0] = 2;
        pay[1] = -sacrificeCost;
        // The cost goes out negated, wrapped as a one-item list: [[2, -sacrificeCost]].
        content[2] = Json.Parse("[" + (string)pay + "]");
        content[3] = level;
        return unit;
    }
    #endregion
}
