/// <summary>
/// Holds one recorded battle's team data. SetData sends the b entry of the Json to the battle info
/// and the c entry to the attack/defense data, both created once in the constructor.
/// </summary>
public class CrossRecordTeamData
{
    CrossAtkDefData _atkData;
    CrossBattleInfo _battleInfo;

    public CrossRecordTeamData()
    {
        _battleInfo = new CrossBattleInfo();
        _atkData = new CrossAtkDefData();
    }

    public void SetData(Json data)
    {
        _battleInfo.SetData(data["b"]);
        _atkData.SetData(data["c"]);
    }

    public CrossAtkDefData AtkInfo { get { return _atkData; } }

    public CrossBattleInfo BattleInfo { get { return _battleInfo; } } 
}
