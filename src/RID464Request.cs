/// <summary>
/// 更改物品的價格
/// </summary>


public class RID464Request : Engine.Net.BaseRequestV2
{

    public RID464Request(int id)
    {
        SingleValue = id;
    }

    #region [RID]

    [JsonIgnore]
    public override int Rid { get { return 464; } }
    public override Json GetDebugData()
    {
        Json unit = new Json() { IsArray = true };
        unit[0] = Rid;
        unit[1] = 0;
        Json d = new Json();
        // Pay uses the same type 43 as RID463's listed cost, with the amount negated so it reads
        // as a deduction.
        d["pay"] = Json.Parse($"[[43,-{RandomEx.GetInt(1, 5)}]]");
        // Get nests the item as [id, amount] under type 14.
        d["get"] = Json.Parse($"[[14,[ {RandomEx.GetOne(11, 12, 13, 21, 22, 23, 31, 32, 33, 41, 42, 43)}," + RandomEx.GetInt(10, 2000) + "]]]");
        unit[2] = d;
        return unit;
    }
    #endregion
}
