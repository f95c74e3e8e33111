using Engine.Net;
using System.Collections.Generic;

public class RID128Request : BaseRequestV2
{
    public RID128Request(
        List<string> list
        )
    {
        Json rc1785 = new Json();
        rc1785.IsArray = true;
        // The list itself is the parameter; the local array above goes unused.
        SingleValue = list;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return (int)NetDataType.BubbleSelfSearch; }
    }
}
