/*
 * Request 79 takes no argument; its debug reply puts a freshly built two-entry list in the third
 * slot, each entry pairing a random id with a fixed number.
 */
using Engine.Net;
/// <summary>
/// 武将情报
/// </summary>
public class RID79Request : BaseRequestV2
{
    public RID79Request()
        : base()
    {
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 79; }
    }

    public override Json GetDebugData()
    {
        Json message = new Json();
        message.IsArray = true;
        message[0] = (Json)this.Rid;
        message[1] = (Json)0;
        message[2] = RumorList;
        return message;
    }
    
    /// <summary>
    /// Each read builds a new list with new random ids; i runs over 1 and 2, so there are exactly
    /// two entries.
    /// </summary>
    private Json RumorList
    {
        get
        {
            Json result = new Json();
            result.IsArray = true;
            for (int i = 1; i <= 2; i++)
            {
                Json group = new Json();
                group.IsArray = true;
                group[0] = (Json)RandomEx.GetInt(6001,6014);
                group[1] = (Json)(1451445790);
                result.AddItem(group);
            }
            return result;
        }
    }

}
