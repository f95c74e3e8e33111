/*
 * Sends an alliance search as a five-slot array and, offline, fakes a page of results. The
 * constructor stores its data in a static property that GetDebugData reads, so the fake page
 * follows the most recently constructed request.
 */
using System;

/// <summary>
/// 搜尋全部聯盟
/// </summary>
public class RID452Request : Engine.Net.BaseRequestV2
{
    public RID452Request(int type, AllianceSerchData data)
    {
        DebugData = data;
        SingleValue = new Json()
        {
            IsArray = true,
            [0] = type,
            [1] = data.PageIndex,
            [2] = !data.SearchName.ExIsNullOrEmpty() ? data.SearchName : null,
            [3] = data.Limit.GetValueOrDefault() == 0 ? null : (Json)data.Limit.Value,
            [4] = Convert.ToInt16(data.IsFullMember)
        };
    }

    [JsonIgnore]
    public override int Rid { get { return 452; } }
    static AllianceSerchData DebugData { get; set; }
    public override Json GetDebugData()
    {
        Json unit = new Json() { IsArray = true };
        unit[0] = Rid;
        unit[1] = 0;
        unit[2] = DebugInfo;
        return unit;
    }
    private Json DebugInfo
    {
        get
        {
            // Page 3 is built with 25 rows and every other page with 50.
            int maxIndex = DebugData.PageIndex == 3 ? 25 : 50;
            Json list = new Json();
            for (int i = 0; i < maxIndex; i++)
            {
                Json unit = new Json() { IsArray = true };
                unit = Json.Parse("["
                        + RandomEx.GetInt(1, 10000)
                        + ",聯盟機器人"
                        + ((DebugData.PageIndex - 1) * 50 + (i + 1))
                        + ",1," + RandomEx.GetInt(1, 51)
                        + "," + RandomEx.GetInt(0, 100000)
                        + "]");
                list.AddItem(unit);
            }
            return list;
        }
    }
}
