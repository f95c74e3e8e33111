using Common.Players;

/// <summary>
/// 玩家預覽資訊 (RID 422 reply: [leader card, level, name, ...]).
/// </summary>
public class PreviewInfoStruct
{
    public PreviewInfoStruct(Json data)
    {
        Player = new ThirdPersonDB(data[0]);
        Level = (int)data[1];
        Name = (string)data[2];
    }

    public PlayerDB Player { get; private set; }

    public int Level { get; private set; }

    public string Name { get; private set; }

    /// <summary>
    /// 最後上線時間: seconds since the player was last online, shown in its largest unit.
    /// </summary>
    public static string TranslateLastOnlineMsg(int seconds)
    {
        if (seconds >= 86400)
        {
            return (seconds / 86400) + "天前";
        }
        if (seconds >= 3600)
        {
            return (seconds / 3600) + "小時前";
        }
        if (seconds >= 60)
        {
            return (seconds / 60) + "分鐘前";
        }
        return "剛剛";
    }
}
