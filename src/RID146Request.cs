/*
 * Sends no value; the debug reply's payload is CollectList, a generated array of 125 item numbers
 * from three nested loops of five.
 */
using Engine.Net;

public class RID146Request : BaseRequestV2
{
    public RID146Request(
        )
    {
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return (int)NetDataType.GoShopTimeStone; }
    }

    public override Json GetDebugData()
    {
        Json rc1817 = new Json();
        rc1817.IsArray = true;
        rc1817[0] = Rid;
        rc1817[1] = 0;
        rc1817[2] = CollectList;
        return rc1817;
    }

    /// <summary>
    /// Rebuilt on each get. c[c.Count] appends, and the loops give Type*1000 + Row*100 + Index. For
    /// example, Type 2, Row 3, Index 4 makes 2304, so the values run from 1101 to 5505.
    /// </summary>
    public Json CollectList
    {
        get
        {
            Json c = new Json();
            c.IsArray = true;

            for (int Type = 1; Type <= 5; Type++)
            {
                int T = Type * 1000;
                int Y_10 = 100;
                for (int Row = 1; Row <= 5; Row++)
                {
                    int Y = Y_10 * Row;
                    int Z = 1;
                    for (int Index = 1; Index <= 5; Index++)
                    {
                        c[c.Count] = T + Y + Z++;
                    }
                }
            }
            return c;
        }
    }
}
