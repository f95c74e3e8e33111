/*
 * Builds request 231, sending keyName as SingleValue, and for debugging returns [Rid, 0, list],
 * where the list holds ten random friend rows made by FriendsList on each read. The rows follow
 * RID200's layout but grow to eleven fields and fix field 5 at 2.
 */
using Engine.Net;
using UnityEngine;

public class RID231Request : BaseRequestV2
{
    public RID231Request(string keyName)
    {
        Json params_data = new Json();
        params_data.IsArray = true;
        SingleValue = keyName;

    }

    [JsonIgnore]
    public override int Rid
    {
        get
        {
            return 231;
        }
    }

    public Json FriendsList
    {
        get
        {
            int FriendsCount = 10;
            Json FullInfoJson = new Json();
            string[] aidString = { "1001", "1002", "1003", "1004", "1005", "1016", "1017", "1018" };

            // Each info array is ten numbers: two random values, 1, 1, five zeros and one
            // aidString id picked by random index.
            for (int i = 0; i < FriendsCount; ++i)
            {
                // FIRST JSON
                FullInfoJson[i] = Json.Parse("[" + RandomEx.GetInt(1101, 1105) + "," + RandomEx.GetInt(1, 50) + ",1,1,0,0,0,0,0," + aidString[RandomEx.GetInt(0, 7)] + "]");
            }

            Json jsonList = new Json();
            jsonList.IsArray = true;
            for (int i = 0; i < FriendsCount; ++i)
            {
                // LIST
                Json mdata = new Json();
                mdata.IsArray = true;
                jsonList[i] = mdata;
                // The player entry has the shape of RID200's: the info array, a two-number pair and null.
                Json player = new Json();
                player[0] = FullInfoJson[i];
                player[1] = Json.Parse("[" + RandomEx.GetInt(1, 3) + "," + RandomEx.GetInt(1, 10) + "]");
                player[2] = null;
                mdata[0] = player;
                mdata[1] = ("Fack好友" + (i + 1) + "號");         // NAME 
                mdata[2] = RandomEx.GetInt(1, 50);            // LEVEL
                mdata[3] = (RandomEx.GetInt(0, 3) * 10);      // STAR
                mdata[4] = RandomEx.GetInt(1, 21500);         // POINT
                mdata[5] = 2;
                // PROGRESS is a string drawn from a floor of 11000, higher than RID200's 10000.
                mdata[6] = (RandomEx.GetInt(11000, 20000).ToString());  // PROGRESS
                mdata[7] = RandomEx.GetInt(11, 12);  // CROSS LEVEL, as in RID200
                // Fields 8 to 10 extend RID200's nine-field row; field 9 uses the same 11 and 12
                // bounds as field 7.
                mdata[8] = RandomEx.GetInt(1,10);
                mdata[9] = RandomEx.GetInt(11,12);
                mdata[10] = RandomEx.GetInt(0,100);
            }
            return jsonList;
        }
    }

    public override Json GetDebugData()
    {
        Json mData = new Json();
        mData.IsArray = true;
        mData[0] = Rid;
        mData[1] = 0;
        // FriendsList is read here, so each GetDebugData call yields a new random set.
        mData[2] = FriendsList;
        return mData;
    }

}
