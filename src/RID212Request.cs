/*
 * Builds request 212, sending the pid string as SingleValue, with a debug reply that is either the
 * caller's fackDatas or a fixed default.
 */
using Engine.Net;
using System.Collections.Generic;
using UnityEngine;

public class RID212Request : BaseRequestV2
{
    private Json FackData;

    public RID212Request(string pid, Json fackDatas = null)
    {
        Json params_data = new Json();
        params_data = pid;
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
            return 212;
        }
    }
    public override Json GetDebugData()
    {
        // A non-null fackDatas passed to the constructor replaces the built-in reply whole.
        if(FackData != null)
        {
            return FackData;
        }
        Json mRid200 = new Json();
        mRid200.IsArray = true;
        mRid200[0] = Rid;
        mRid200[1] = 0;
        // The default payload is the same on every call, unlike the random friend lists of the
        // friend requests.
        mRid200[2] =  new Dictionary<string, object>
        {
        {"lv",Json.Parse("[2,2,2,2,2]")},
        {"move",Json.Parse("[1,0]")},
        {"obtain",Json.Parse("[[17,[1,100]]]")},
        {"pay",Json.Parse("[[19,1]]")}
        };
        return mRid200;
    }
}
