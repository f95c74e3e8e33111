/*
 * Builds request 235, which takes no parameters, and makes a large debug reply of 200 random
 * friend rows plus a lookup map. The reply is [Rid, 0, obj] where obj holds map, data, rl and
 * alive; the public FriendsList field is never filled by this class.
 */
using Engine.Net;
using UnityEngine;

public class RID235Request : BaseRequestV2
{

    public Json FriendsList;

    public RID235Request()
    {

    }

    [JsonIgnore]
    public override int Rid
    {
        get
        {
            return 235;
        }
    }

    public override Json GetDebugData()
    {
        Json mData = new Json();
        mData.IsArray = true;
        mData[0] = Rid;
        mData[1] = 0;
        // Rows follow RID200's nine-field layout, built inline here for 200 friends.
        int FriendsCount = 200;
        Json FullInfoJson = new Json();
        string[] aidString = { "1001", "1002", "1003", "1004", "1005", "1016", "1017", "1018" };

        for (int i = 0; i < FriendsCount; ++i)
        {
            // FIRST JSON
            FullInfoJson[i] = Json.Parse("[" + RandomEx.GetInt(1101, 1105) + "," + RandomEx.GetInt(1, 50) + ",1,1,0,0,0,0,0," + aidString[RandomEx.GetInt(0, 7)] + "]");
        }

        Json jsonList = new Json();
        jsonList.IsArray = true;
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
                mdata[1] = ("假好友" + (i + 1) + "號");         // NAME 
                mdata[2] = RandomEx.GetInt(1, 50);            // LEVEL
                mdata[3] = (RandomEx.GetInt(0, 3) * 10);      // STAR
                mdata[4] = RandomEx.GetInt(1, 21500);         // POINT
                mdata[5] = RandomEx.GetInt(0, 2);
                // PROGRESS is a number here, not a string, and equals 10000 + i, so row 0 gets
                // 10000 and row 199 gets 10199.
                mdata[6] = (10000 + i);  // PROGRESS
                mdata[7] = RandomEx.GetInt(11,12);
                mdata[8] = RandomEx.GetInt(0,100);
        }

        Json mData2 = new Json();
        Json mMap = new Json();

        // The loop bound 200 is written out, so it must change together with FriendsCount to keep
        // map and data the same length.
        for (int i = 0; i < 200; ++i)
        {
            // Keys are the PROGRESS values as strings, each mapped to i + 1; for example "10005"
            // maps to 6, the number in that friend's name.
            mMap[(i + 10000).ToString()] = (i + 1);
        }
        mData2["map"] = mMap;

        mData2["data"] = jsonList;
        mData2["rl"] = 30;
        mData2["alive"] = 600;
        mData[2]= mData2;
        return mData;
    }

}
