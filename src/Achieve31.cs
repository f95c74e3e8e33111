/*
 * Describes an office-production achievement, picking its text template from ParamLists[0] and
 * opening the office on Go.
 */
using Assets.Common.Scripts.Datas;
using UnityEngine;

public class Achieve31 : AchieveBase
{
    public override AchieveUnlockType AchieveType { get { return AchieveUnlockType.OfficeProduce; } }

    public override int PatternId { get { return 38; } }

    public override bool Hyperlink { get { return true; } }

    public override int DefaultNum { get { return (int)ParamLists[1]; } }

    public override string DefaultStr
    {

        get
        {
            string str;

            // Progress shows the target once solved.
            int num = (Solve ? (int)ParamLists[1] : ServerData);

            // -1 uses the fixed entry 41; any other value uses 41 + ParamLists[0], so 3 gives 44.
            // Both branches pass the same target ParamLists[1] and progress, so only the template
            // differs.
            if ((int)ParamLists[0] == -1)
            {
                str = Pattern.ExCombineString(
                    Common.Settings.PBSettingsV3.Achievement.StringAchievement[41].Msg,
                    (int)ParamLists[1],
                    num);
            }
            else
            {
                str = Pattern.ExCombineString(
                    Common.Settings.PBSettingsV3.Achievement.StringAchievement[41 + (int)ParamLists[0]].Msg,
                    (int)ParamLists[1],
                    num);
            }

            return str;
        }
    }

    public override void ClickGo()
    {
        GoToOffice();
    }
}
