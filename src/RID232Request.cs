/*
 * Builds request 232, sending friendAID as SingleValue, and answers debugging with the fackDatas
 * given at construction or else [Rid, 0, payload] with an empty Json as payload.
 */
using Engine.Net;
using UnityEngine;

public class RID232Request : BaseRequestV2
{
    private Json FackData;

    public RID232Request(string friendAID, Json fackDatas = null)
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
            return 232;
        }
    }

    public override Json GetDebugData()
    {

        if(FackData != null)
        {
            return FackData;
        }

        Json mData = new Json();
        mData.IsArray = true;
        mData[0] = Rid;
        mData[1] = 0;
        // The default payload carries no fields at all.
        Json mData2 = new Json();
        mData[2] = mData2;
        return mData;
    }
}
