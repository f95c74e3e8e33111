/// <summary>
/// Holds one ladder player row. SetData copies indices 0 to 6 of a server array in order into id,
/// name, head, level, rank, point and total ability, sets Ladder from its argument and leaves Token
/// unchanged.
/// </summary>
public class CrossInfoData
{
    public string UserId;
    public string UserName;
    public int HeadId;
    public int Level;
    public int Rank;
    public int Point;
    public int TotalAbility;
    public int Ladder;
    public int Token;
    /// <param name="data">
    /// user_id
    ///name
    ///head
    ///level
    ///rank
    ///point
    ///total_ability
    ///allow_pvp
    ///ladder   =>>>只有排行榜有
    /// </param>
    public void SetData(Json data, int ladder = 0)
    {
        UserId = (string)data[0];
        UserName = (string)data[1];
        HeadId = (int)data[2];
        Level = (int)data[3];
        Rank = (int)data[4];
        Point = (int)data[5];
        TotalAbility = (int)data[6];
        Ladder = ladder;
    }
}
