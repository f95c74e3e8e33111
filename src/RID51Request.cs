/*
 * Request 51 has no payload; its offline reply is a fixed object whose "r", "a", "g", "d" and "w"
 * entries come from the builders below, which return hero, army, team, defense and weapon arrays.
 */
using Common.Settings;
using Engine.Net;
using System;
using System.Collections.Generic;
using System.Linq;

public class RID51Request : BaseRequestV2
{
    public RID51Request() { }

    [JsonIgnore]
    public override int Rid
    {
        get { return 51; }
    }

    public override Json GetDebugData()
    {
        Json json = new Json();
        json.IsArray = true;
        json[0] = Rid;
        json[1] = 0;
        // Holds the request id again under "rid" and 0 under "t".
        json[2] = new Dictionary<string, object>()
        {
            { "rid",Rid },
            { "r" , HeroPlayerDatas() },
            { "a" , ArmyPlayerDatas()},
            { "g" , TeamGroupDatas() },
            { "d" , DefenseGroupDatas()},
            { "w" , WeaponGroupDatas() },
            { "t" , 0 },
        };

        return json;
    }

    public static Json HeroPlayerDatas()
    {
        Json json = new Json();
        // Adds one row per card key from settings, each ending in 1001, at index json.Count so the
        // rows append in key order.
        string[] tempHeroid = PBSettingsV3.Card.CardKyes;
        foreach (string temp in tempHeroid)
            json[json.Count] = Json.Parse("[" + temp + ",1,1,0,0,0,0,0,0,1001]");

        // Overwrites slots 0 to 4 after the loop, so those slots always hold cards 1201 to 1204
        // and 2205, whose last fields run 1001 to 1005, whatever the first five settings keys
        // were.
        json[0] = Json.Parse("[" + "1201" + ",1,1,0,0,0,0,0,0,1001]");
        json[1] = Json.Parse("[" + "1202" + ",1,1,0,0,0,0,0,0,1002]");
        json[2] = Json.Parse("[" + "1203" + ",1,1,0,0,0,0,0,0,1003]");
        json[3] = Json.Parse("[" + "1204" + ",1,1,0,0,0,0,0,0,1004]");
        json[4] = Json.Parse("[" + "2205" + ",1,1,0,0,0,0,0,0,1005]");

        return json;
    }

    /// <summary>
    /// Returns count distinct values from RandomEx.GetInt(start, end), throwing ArgumentException
    /// when start &gt; end or when count exceeds end - start + 1, the number of values in the
    /// range.
    /// </summary>
    static List<int> GenerateRandom(int start, int end, int count)
    {
        if (start > end)
        {
            throw new ArgumentException();
        }

        if (count > (end - start + 1))
        {
            throw new ArgumentException();
        }

        List<int> list = new List<int>(count);
        for (int i = 0; i < count; i++)
        {
            while (true)
            {
                int val = RandomEx.GetInt(start, end);
                // A repeated draw is thrown away and drawn again, so the retries grow as count
                // nears the size of the range.
                if (list.Contains(val))
                {
                    continue;
                }

                list.Add(val);
                break;
            }
        }

        return list;
    }

    public Json ArmyPlayerDatas()
    {
        Json json = new Json();

        // Five fixed triples whose first values, 1001 to 1005, are the numbers that end the five
        // fixed hero rows.
        json = Json.Parse("[[1001,1,1],[1002,1,2],[1003,2,4],[1004,1,1],[1005,1,2]]");

        return json;
    }

    Json TeamGroupDatas()
    {
        Json json = new Json();
        json.IsArray = true;
        // Five groups of five numbers each; the first group is 0 to 4 and the second 60 to 64.
        json[0] = Json.Parse("[0,1,2,3,4]");
        json[1] = Json.Parse("[60,61,62,63,64]");
        json[2] = Json.Parse("[6,7,8,9,10]");
        json[3] = Json.Parse("[11,12,13,14,15]");
        json[4] = Json.Parse("[16,17,18,19,20]");

        return json;
    }

    Json DefenseGroupDatas()
    {
        Json json = new Json();
        // Nine fixed values: 16 to 20, then 11 to 14.
        json = Json.Parse("[16,17,18,19,20,11,12,13,14]");
        return json;
    }

    Json WeaponGroupDatas()
    {
        Json json = new Json();
        // Five entries, with 101 appearing both first and last.
        json = Json.Parse("[101,102,103,104,101]");

        return json;
    }
}
