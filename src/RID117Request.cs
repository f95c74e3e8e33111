/*
 * Builds the mission list request, sending the given string list as its value, and supplies a
 * fixed debug reply of [Rid, 0, empty object] with no mission data.
 */
using Engine.Net;
using System.Collections.Generic;

public class RID117Request : BaseRequestV2
{
    public RID117Request(
        List<string> lists
        )
    {
        SingleValue = lists;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return (int)NetDataType.GetMissionListInfo; }
    }

    public override Json GetDebugData()
    {
        Json rc1817 = new Json();
        rc1817.IsArray = true;
        rc1817[0] = Rid;
        rc1817[1] = 0;
        Json rc1818 = new Json();
        rc1817[2] = rc1818;
        return rc1817;
    }
 }
