/*
 * Request 455 sends a page number, and its offline reply is a generated list of rows whose count
 * and numbering depend on that page.
 */
using Engine.Net;

public class RID455Request : BaseRequestV2
{
    public RID455Request(int page)
    {
        Page = page;
        SingleValue = page;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 455; }
    }

    /// <summary>
    /// Static, so every instance shares it and each constructor overwrites it; the debug list uses
    /// the most recently built page.
    /// </summary>
    static int Page { get; set; }

    public override Json GetDebugData()
    {
        Json json = new Json();
        json.IsArray = true;
        json[0] = Rid;
        json[1] = 0;
        json[2] = DebugInfo;

        return json;
    }

    Json DebugInfo
    {
        get
        {
            // Page 3 gets 25 rows and every other page 50.
            int Count = Page != 3 ? 50 : 25;
            Json json = new Json();

            for (int i = 0; i < Count; i++)
            {
                Json info = new Json();
                info.IsArray = true;
                // Each row is [random, name, 1, random, random]; the name number continues across
                // pages as (Page - 1) * 50 + i + 1, so page 2 starts at 51 and page 3 runs 101 to
                // 125.
                info = Json.Parse("[" + RandomEx.GetInt(1, 10000) + ",聯盟機器人" + ((Page - 1) * 50 + (i + 1)) + "," + 1 + "," + RandomEx.GetInt(1, 51) + "," + RandomEx.GetInt(0, 100000) + "]");
                json.AddItem(info);
            }
            return json;
        }
    }
}
