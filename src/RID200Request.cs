/*
 * Builds request 200, whose constructor sends the FriendReqType as an int in SingleValue, and
 * whose GetDebugData answers with a made-up reply of ten random friend rows. The reply is the
 * array [Rid, 0, list], and FriendsList builds a fresh random list each time it is read.
 */
using Engine.Net;
using UnityEngine;

public class RID200Request : BaseRequestV2
{
    public RID200Request(FriendReqType type)
    {
        Json params_data = new Json();
        params_data.IsArray = true;
        SingleValue = (int)type;

    }

    [JsonIgnore]
    public override int Rid
    {
        get
        {
            return 200;
        }
    }

    public override Json GetDebugData()
    {
        Json mData = new Json();
        mData.IsArray = true;
        // Element 0 echoes the request id and element 1 is fixed at 0; the friend list goes at
        // index 2.
        mData[0] = Rid;
        mData[1] = 0;
        mData[2] = FriendsList;
        return mData;
    }

    public Json FriendsList
    {
        get 
        {
            int FriendsCount = 10;
            Json FullInfoJson = new Json();
            string[] aidString = { "1001", "1002", "1003", "1004", "1005", "1016", "1017", "1018" };

            // First pass: each friend gets a ten-number info array made of two random values, then
            // 1, 1 and five zeros, and last one aidString id chosen by random index.
            for (int i = 0; i < FriendsCount; ++i)
            {
                // FIRST JSON
                FullInfoJson[i] = Json.Parse("[" + RandomEx.GetInt(1101, 1105) + "," + RandomEx.GetInt(1, 50) + ",1,1,0,0,0,0,0," + aidString[RandomEx.GetInt(0, 7)] + "]");
            }

            Json jsonList = new Json();
            jsonList.IsArray = true;
            // Second pass wraps each info array with a random two-number pair and a null into
            // jsonTemp, which becomes field 0 of that friend's row.
            for (int i = 0; i < FriendsCount; ++i)
            {
                // SECOND JSON
                Json jsonTemp = new Json();

                // DATA
                jsonTemp[0] = FullInfoJson[i];
                jsonTemp[1] = Json.Parse("[" + RandomEx.GetInt(1, 3) + "," + RandomEx.GetInt(1, 10) + "]");
                jsonTemp[2] = null;

                // LIST
                Json mdata = new Json();
                mdata.IsArray = true;
                jsonList[i] = mdata;

                    mdata[0] = jsonTemp;
                    // Names count from 1, so i = 0 gives the name ending in 1號.
                    mdata[1] = (Json)("假好友" + (i + 1) + "號");         // NAME 
                    mdata[2] = (Json)RandomEx.GetInt(1, 50);            // LEVEL
                    mdata[3] = (Json)(RandomEx.GetInt(0, 3) * 10);      // STAR
                    mdata[4] = (Json)RandomEx.GetInt(1, 21500);         // POINT
                    mdata[5] = (Json)RandomEx.GetInt(0, 2);
                    // PROGRESS is stored as a string, not a number.
                    mdata[6] = (Json)(RandomEx.GetInt(10000, 20000).ToString());  // PROGRESS
                    mdata[7] = (Json)RandomEx.GetInt(11, 12);
                    mdata[8] = (Json)RandomEx.GetInt(0, 100);
            }
            return jsonList;
        }
    }

}
