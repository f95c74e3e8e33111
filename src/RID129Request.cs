using Engine.Net;
using System.Collections.Generic;

public class RID129Request : BaseRequestV2
{
    public RID129Request(
        List<string> list
        )
    {
        Json rc1785 = new Json();
        rc1785.IsArray = true;
       // Sends the list as is; the array built above it is never used.
       SingleValue =list;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return (int)NetDataType.BubbleFriendSearch; }
    }
 }
