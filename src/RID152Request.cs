/*
 * Sends no value for the friend attack place list; its debug reply depends on a static countdown.
 */
using Engine.Net;
using System;

public class RID152Request : BaseRequestV2
{
    public RID152Request(
        )
    {
    }
    /// <summary>
    /// Shared by all instances. At 3 the reply holds two stamps and the flag becomes 2; at 2 it
    /// holds one stamp and becomes 1; from then on "w" is null and "p" is -1.
    /// </summary>
    static int _flag = 3;

    [JsonIgnore]
    public override int Rid
    {
        get { return (int)NetDataType.AttackPlaceFriendList; }
    }

    public override Json GetDebugData()
    {
        Json rc1817 = new Json();
        rc1817.IsArray = true;
        rc1817[0] = Rid;
        rc1817[1] = 0;
        Json debugData = new Json();
        //邏輯判斷 //因為需要判斷進入第一關關卡 //這樣會強制使用第一關的地圖
        if (_flag > 2)
        {
            _flag--;
            debugData["w"] = Json.Parse("[" + GetTimeStamp + "," + GetTimeStamp  + "]");
            debugData["p"] = GetTimeStamp;
        }
        else if (_flag > 1)
        {
            _flag--;
            debugData["w"] = Json.Parse("[" + GetTimeStamp + "]");
            debugData["p"] = GetTimeStamp;
        }
        else
        {
            debugData["w"] = null;
            debugData["p"] = -1;
        }

        rc1817[2] = debugData;
        return rc1817;
    }
    /// <summary>
    /// Counts seconds since 1970-01-01 for UTC now plus the local UTC offset, so at UTC+8 it runs
    /// 28800 s ahead of Unix time.
    /// </summary>
    double GetTimeStamp
    {
        get
        {
            double totalHours = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).TotalHours, timestamp;
            DateTime NowTime = DateTime.UtcNow;
            timestamp = NowTime.AddHours(totalHours).Subtract(new DateTime(1970, 1, 1)).TotalSeconds;
            return timestamp;
        }
    }
}
