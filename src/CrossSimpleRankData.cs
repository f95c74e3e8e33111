/*
 * Holds one leaderboard entry. It starts Empty, and SetData fills rank, name and total points from
 * a server dictionary, or leaves it unchanged on null.
 */
using System.Collections.Generic;
using JsonArray = System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>>;

/// <summary>
/// 簡單的排行榜 資料
/// </summary>
public class CrossSimpleRankData
{
    public int Rank;        //排名
    public string UserName; //玩家名稱
    public int Point;       //戰神賽總積分
    public bool Empty;      //尚未填寫

    public CrossSimpleRankData()
    {
        Empty = true;
    }

    public void SetData(Json data)
    {
        if (data == null)
        {
            return;
        }

        // The casts throw if a key is missing or holds another boxed type.
        Rank = (int)data[ProxyConst.RANKING]; //排名
        UserName = (string)data[ProxyConst.USER_NAME]; //玩家名稱
        Point = (int)data[ProxyConst.BFC_POINT]; //戰神賽總積分
        Empty = false;
    }
}
