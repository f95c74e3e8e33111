/*
 * Requests the challenge list, sending strings only when a list is given, and fakes thirty report
 * rows.
 */
using Engine.Net;
using System.Collections.Generic;
public class RID156Request : BaseRequestV2
{
    public RID156Request(List<string> lists =null )
    {
        // With a null list, SingleValue is left unset.
        if(lists != null)
          SingleValue = lists;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return (int)NetDataType.Challengelist; }
    }

    public override Json GetDebugData()
    {
        Json rc1817 = new Json();
        rc1817.IsArray = true;
        rc1817[0] = Rid;
        rc1817[1] = 0;

        Json json = new Json();
        json.IsArray = true;

        for (var i = 0; i < 30; i++)
        {
            // Row i holds a name ending in i + 1, a random hero id, numbers from GetInt(10, 50)
            // and GetInt(100, 1000), the local timestamp, two GetInt(0, 2) values and a fixed 1.
            json[i] = Json.Parse("[0001233,戰報new人" + (i + 1) + "," + RandHeroId + "," + RandomEx.GetInt(10, 50) + "," + RandomEx.GetInt(100, 1000) + "," + GetTimeStamp + "," + RandomEx.GetInt(0, 2)
                    + "," + +RandomEx.GetInt(0, 2) + "," + 1 + "]");
        }
        rc1817[2] = json;

        return rc1817;
    }

    private string RandHeroId
    {
        // Joins three random digits around a literal 0, so 3, 5, 2 gives "3502".
        get { return RandomEx.GetInt(1, 5) + "" + RandomEx.GetInt(1, 6) + "0" + RandomEx.GetInt(1, 6); }
    }

    /// <summary>
    /// Counts seconds from 1970-01-01 for UTC now plus the local offset.
    /// </summary>
    double GetTimeStamp
    {
        get
        {
            double totalHours = System.TimeZone.CurrentTimeZone.GetUtcOffset(System.DateTime.Now).TotalHours, currentEpochTime;
            System.DateTime nowTime = System.DateTime.UtcNow;
            currentEpochTime = nowTime.AddHours(totalHours).Subtract(new System.DateTime(1970, 1, 1)).TotalSeconds;

            return currentEpochTime;
        }
    }
}
