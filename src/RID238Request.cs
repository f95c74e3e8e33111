/*
 * Builds request 238, sending fbid as SingleValue, and for debugging returns [Rid, 0, {ff, get}],
 * where ff lists friend ids and get holds a [3, count] pair.
 */
using Engine.Net;
using UnityEngine;

public class RID238Request : BaseRequestV2
{
    public RID238Request(string fbid)
    {
        SingleValue = fbid;
    }

    [JsonIgnore]
    public override int Rid
    {
        get
        {
            return 238;
        }
    }
    public override Json GetDebugData()
    {
        Json mData = new Json();
        mData.IsArray = true;
        mData[0] = Rid;
        mData[1] = 0;
        Json mData2 = new Json();
        
        // 假好友1～30
        if((int)SingleValue == -1) 
        {
            int FriendsCount = 30;
            string ffString = "[";
            for (int i = 1; i <= FriendsCount; ++i)
            {
                ffString += i.ToString();
                // A comma follows each id but the last, which closes the bracket; for three
                // friends this gives [1,2,3].
                ffString += (i != FriendsCount) ? "," : "]";
            }
            mData2["ff"] = Json.Parse(ffString); 
            mData2["get"] = Json.Parse("[[3,"+FriendsCount+"]]");
        }
        else
        { 
            // Otherwise the value is wrapped in brackets as a one-item list and get reports 1.
            mData2["ff"] = Json.Parse("[" + (string)SingleValue + "]");
            mData2["get"] = Json.Parse("[[3, 1]]");
        }

        mData[2] = mData2;
        return mData;
    }
}
