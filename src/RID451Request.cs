/*
 * Packs alliance-creation fields into a five-slot JSON array for request 451 and, for offline
 * play, builds a canned reply of [rid, 0, pay] whose amount comes from league settings.
 */
using Common.Settings;

/// <summary>
/// 建立聯盟
/// </summary>
public class RID451Request : Engine.Net.BaseRequestV2
{
    public RID451Request(AllianceCreateData data)
    {
        SingleValue = new Json
        {
            IsArray = true,
            [0] = data.AllianceName,
            [1] = data.BadgeId,
            [2] = (int)data.AddWay,
            [3] = data.Limit ?? 0,
            [4] = data.BoardContent
        };
    }

    [JsonIgnore]
    public override int Rid { get { return 451; } }

    public override Json GetDebugData()
    {
        Json unit = new Json() { IsArray = true };
        unit[0] = Rid;
        unit[1] = 0;
        unit[2] = Json.Parse($"pay:[[[2,{Common.Settings.PBSettingsV3.League.Fixed[4].Value}]]]");
        return unit;
    }
}
