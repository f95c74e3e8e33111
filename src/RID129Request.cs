/*
 * Sends a list of ids for the friend bubble search and keeps the same list so the debug reply can
 * echo the ids back.
 */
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
       SingleValue =list;
        _list = list;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return (int)NetDataType.BubbleFriendSearch; }
    }

    private List<string> _list;

    public override Json GetDebugData()
    {
        // Status 0 and the player ids of the request.
        Json rc1786 = new Json();
        rc1786.IsArray = true;
        rc1786[0] = Rid;
        rc1786[1] = 0;
        Json ids = new Json();
        ids.IsArray = true;
        // Copies by index, so an empty list yields [Rid, 0, []] and a null one throws here. The
        // stored list is the caller's own object, so later edits to it appear in the reply.
        for (int i = 0; i < _list.Count; i++)
        {
            ids[i] = _list[i];
        }
        rc1786[2] = ids;
        return rc1786;
    }
 }
