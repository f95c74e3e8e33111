/*
 * Builds request 233, sending friendAID as SingleValue; GetDebugData returns the fackDatas given
 * at construction if any, else [Rid, 0, code] where code is the int value of
 * FriendshipType.STRENGE.
 */
using Engine.Net;
using UnityEngine;

public class RID233Request : BaseRequestV2
{
    private Json FackData;

    public RID233Request(string friendAID, Json fackDatas = null)
    {
        Json params_data = new Json();
        params_data.IsArray = true;
        SingleValue = friendAID;
        if(fackDatas != null)
        {
            FackData = fackDatas;
        }
    }

    [JsonIgnore]
    public override int Rid
    {
        get
        {
            return 233;
        }
    }

    public override Json GetDebugData()
    {
        
        // A null fackDatas leaves FackData null, which selects the built-in reply.
        if(FackData != null)
        {
            return FackData;
        }
        
        Json mData = new Json();
        mData.IsArray = true;
        mData[0] = Rid;
        mData[1] = 0;
        // Without fackDatas, the payload is the friendship left after the delete: a stranger.
        mData[2] = (int)FriendshipType.STRENGE;
        return mData;
    }
}
