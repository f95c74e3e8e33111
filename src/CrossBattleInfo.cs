/// <summary>
/// 戰報中一方的對戰結果: [point, pass, round, kills, remaining hp %, result, point change,
/// point at the time].
/// </summary>
public class CrossBattleInfo
{
    public int Point { get; private set; }
    public int Pass { get; private set; }
    public int Round { get; private set; }
    public int KillNum { get; private set; }
    public int RemainHp { get; private set; }
    public int Result { get; private set; }
    public int ResultPoint { get; private set; }
    public int BattlePoint { get; private set; }

    public void SetData(Json data)
    {
        Point = (int)data[0];
        Pass = (int)data[1];
        Round = (int)data[2];
        KillNum = (int)data[3];
        RemainHp = (int)data[4];
        Result = (int)data[5];
        ResultPoint = (int)data[6];
        BattlePoint = (int)data[7];
    }
}
