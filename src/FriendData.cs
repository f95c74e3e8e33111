/*
 * Holds one friend's profile, built from a server Json array read by position.
 */
using Common.Players;


public class FriendData
{    
    public PlayerDB Player;

    public FriendData(Json db)
    {
        // Positions 0 to 6 are always read: player, name, level, point, online value, friendship
        // and aid. Positions 7 and 8 are read only when the array is long enough, so shorter
        // arrays leave CrossLevel and PuzzleComplete at 0.
        Player = new ThirdPersonDB(db[0]);
        Name = (string)db[1];
        Level = (int)db[2];
        Point = (int)db[3];
        Online = (int)db[4];
        Friendship = (FriendshipType)(db[5].IntValue);        
        Aid = (string)(db[6]);

        if (db.Count > 7)
        {
            CrossLevel = (int)db[7];
        }

        if (db.Count > 8)
        {
            PuzzleComplete = (int)db[8];
        }
    }

    public PlayerNewArmy Army
    {
        get
        {
            // Returns null without a player rather than calling PlayerArmy.
            if (Player == null)
            {
                return null;
            }

            return Player.PlayerArmy();
        }
    }

    public string Aid { get; set; }    
    public string Name { get; set; }
    public int Level { get; set; }
    public int Point { get; set; }
    public int Online { get; set; }

    public string LastOnlineMsg
    {
        get
        {
            // The message is rebuilt from Online each time it is read.
            return PreviewInfoStruct.TranslateLastOnlineMsg(Online);
        }
    }    

    public FriendshipType Friendship { get; set; }

    //種族傳承線挑戰
    public int CrossLevel { get; set; }

    //積層高塔的最高通關單位
    public int PuzzleComplete { get; set; }
}
