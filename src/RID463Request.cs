/// <summary>
/// 偷價格確認
/// </summary>

using System.Collections.Generic;

public class RID463Request : Engine.Net.BaseRequestV2
{
    public RID463Request()
    {
    }

    [JsonIgnore]
    public override int Rid { get { return 463; } }

    public override Json GetDebugData()
    {
        Json unit = new Json() { IsArray = true };
        unit[0] = Rid;
        unit[1] = 0;
        // The payload is an object rather than an array. It holds the item rows and an "alive"
        // value made by TimerEx.Add from a random offset between 200 and 300.
        unit[2] = new Dictionary<string, object>() {
            { "items", GetitemListData },
            { "alive", TimerEx.Add(RandomEx.GetInt(200,300))}
        };
        return unit;
    }
    private Json GetitemListData
    {
        get
        {
            Json itemList = new Json() { IsArray = true };
            // The row count is random, so every call can return a list of a different length.
            int max = RandomEx.GetInt(1, 6);
            for (int i = 0; i < max; i++)
            {
                Json unit = new Json() { IsArray = true };
                unit[0] = RandomEx.GetInt(1, 1000);
                // Each row holds an id, the item and the cost as [type, id, amount] (the order
                // AllianceShrineItemData reads) and the stock.
                unit[1] = Json.Parse($"[14,{RandomEx.GetOne(11, 12, 13, 21, 22, 23, 31, 32, 33, 41, 42, 43)}," + RandomEx.GetInt(10, 2000) + "]");
                // The cost always uses type 43 with id 0 and a random amount from
                // RandomEx.GetInt(1, 5).
                unit[2] = Json.Parse($"[43,0,{RandomEx.GetInt(1,5)}]");
                // The stock is random and independent of the item and the cost.
                unit[3] = RandomEx.GetInt(0, 3);
                itemList.AddItem(unit);
            }
            return itemList;
        }
    }

}
