
/// <summary>
/// 搜尋單一聯盟
/// </summary>
public class RID453Request : Engine.Net.BaseRequestV2
{
    public RID453Request(int id)
    {
        SingleValue = id;
    }

    [JsonIgnore]
    public override int Rid { get { return 453; } }

    public override Json GetDebugData()
    {
        Json unit = new Json() { IsArray = true };
        unit[0] = Rid;
        unit[1] = 0;
        unit[2] = DebugInfo;
        return unit;
    }
    private Json DebugInfo
    {
        get
        {
            // MemberInfo appends one extra row, so the member list holds memberNum + 1 entries
            // (memberNum + 2 for the player's own alliance, which lists the player too).
            int memberNum = RandomEx.GetInt(1, 51);
            // Same five-field layout as the search-all rows, but the fourth field is fixed at 20.
            Json alliance = Json.Parse("[" + RandomEx.GetInt(1, 10000) + ",聯盟機器人," + 1 + ",20," + RandomEx.GetInt(0, 100000) + "]");
            int type = RandomEx.GetInt(1, 4);
            string role = member1;
            Json leaders = MemberInfo(memberNum);

            // Debug reply body: alliance summary, a constant 1, the fixed text, then the member
            // rows.
            Json unit = new Json() { IsArray = true };
            unit[0] = alliance;
            unit[1] = 1;
            unit[2] = role;
            unit[3] = leaders;
            return unit;
        }
    }
    private const string member1 = "一一一一一▉▉▉▉▉一一一一一▉▉▉請團員們立即加入FB社團保持團隊的策略\n請勿擅自加入其他人，有需要先私訊息喔\n現在你會發現標點符號有多重要有夠難讀\n整段可寫一百字，每行二十字。兜蝦兜蝦";
    /// <summary>
    /// Each generated row takes its fourth field from 1, 2, 9 or 10; the appended 香蕉你的大俠 row always
    /// uses 1.
    /// </summary>
    private Json MemberInfo(int memberNum)
    {
        int max = memberNum;
        Json list = new Json();
        for (int i = 0; i < max; i++)
        {
            Json unit = new Json() { IsArray = true };
            unit = Json.Parse("["
                    + RandomEx.GetInt(1, 10000)
                    + ",會員" + (i + 1)
                    + "," + RandomEx.GetInt(1, 80)
                    + "," + RandomEx.GetOne(1, 2, 9, 10)
                    + "," + RandomEx.GetInt(0, 100000)
                    + "]");
            list.AddItem(unit);
        }
        Json johnson = Json.Parse("["
                    + RandomEx.GetInt(1, 10000)
                    + ",香蕉你的大俠,"
                    + RandomEx.GetInt(1, 80)
                    + ",1,"
                    + RandomEx.GetInt(0, 100000)
                    + "]");
        list.AddItem(johnson);
        // The player's own alliance (id 1 once RID450's offline reply has given it) lists the
        // player too, as a member.
        if (RID450Request.newCreate && (int)SingleValue == 1)
        {
            list.AddItem(Json.Parse(new object[] { Common.Data.PBDatas.UserData.Id, Common.Data.PBDatas.UserData.NickName, Common.Data.PBDatas.UserData.Level.ToString(), (int)Assets.Alliance.Scripts.Enums.PositionType.MEMBER, 0 }));
        }
        return list;
    }
}
