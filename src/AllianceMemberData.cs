/*
 * Builds one alliance member from a positional Json array and looks up the member's title text in
 * settings.
 */
using System;
using Common.Settings;

[Serializable]
public class AllianceMemberData
{
    // 玩家識別碼
    public string AId { get; set; }

    // 玩家名稱
    public string Name { get; set; }

    // 玩家等級
    public string Level { get; set; }

    // 職稱ID
    public int PositionId { get; set; }

    // 貢獻度
    public int Donate { get; set; }

    // 職稱名稱
    public string GetPositionName
    {
        // Indexes PBSettingsV3.League.String by PositionId and returns that entry's Msg.
        get { return PBSettingsV3.League.String[PositionId].Msg; }
    }

    // Constructor
    public AllianceMemberData(Json data)
    {
        // Fields are read by position: 0 id, 1 name, 2 level as text, 3 title id, 4 contribution.
        AId = (string)data[0];
        Name = (string)data[1];
        Level = (string)data[2];
        PositionId = (int)data[3];
        Donate = (int)data[4];
    }
}
