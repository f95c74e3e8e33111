/*
 * Builds request 221, which sends a one-element array holding itemID, and answers debugging with
 * either the fackDatas given at construction or a fixed reply of pay, get and item arrays. Unlike
 * RID212, the id goes inside an array rather than as a bare value.
 */
using Engine.Net;
using System.Collections.Generic;

public class RID221Request : BaseRequestV2
{
    private Json FackData;
    public RID221Request(int itemID, Json fackDatas = null)
    {
        Json params_data = new Json();
        params_data.IsArray = true;
        params_data[0] = itemID;
        SingleValue = params_data;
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
            return 221;
        }
    }

    public override Json GetDebugData()
    {

        // When fackDatas was given, it is returned unchanged.
        if(FackData != null)
        {
            return FackData;
        }

        Json mData = new Json();
        mData.IsArray = true;
        mData[0] = Rid;
        mData[1] = 0;

        // "pay", "get" and "item" are fixed. The pay entry carries a negative
        // amount of -100.
        mData[2] = new Dictionary<string, object>
        {
            {"pay",Json.Parse("[[17,[1,-100]]]")},
            {"get",Json.Parse("[[17,[3,50]],[17,[2,20]]]")},
            {"item",Json.Parse("[[1,[[17,1,100]]],[12,[[17,2,100]]],[26,[[17,3,50]]]]")},
        };
        return mData;
    }
}
