using Common.Settings;

/// <summary>
/// Join-way selector: steps through the join types 1 and 2 and shows League string 260 + type.
/// </summary>
public class AllianceAddWayObj : AllianceAddSubBase
{
    protected override void showAbilityTxt(float before, float progress)
    {
        Value = (int)progress;
        ShowText.text = PBSettingsV3.League.String[260 + Value.Value].Msg;
        RunCallBack();
    }

    protected override int distanceMaxNum
    {
        get { return 2; }
    }

    protected override int distanceMinNum
    {
        get { return 1; }
    }
}
