/*
 * Describes an office-level achievement whose pattern and text depend on whether ParamLists[0] is
 * -1, and whose Go action opens the office.
 */
using UnityEngine;
using Assets.Common;
using Assets.Common.Scripts.Datas;

public class Achieve29 : AchieveBase
{
    public override AchieveUnlockType AchieveType { get { return AchieveUnlockType.OfficeLevel; } }

    /// <summary>
    /// A value of -1 in ParamLists[0] selects pattern 40 instead of 36, which matches the branch in
    /// DefaultStr.
    /// </summary>
    public override int PatternId { get { return ((int)ParamLists[0] != -1) ? 36 : 40; } }

    public override bool Hyperlink { get { return true; } }

    public override int DefaultNum { get { return (int)ParamLists[2]; } }

    public override string DefaultStr
    {
        get
        {
            string officename = string.Empty;

            int num = (Solve ? (int)ParamLists[2] : ServerData);

            // For -1, the fixed entry 41 is filled with ParamLists[1] and progress; otherwise
            // entry 41 + ParamLists[0] is used (2 gives 43), and it also receives the target
            // ParamLists[2].
            if ((int)ParamLists[0] == -1)
            {
                officename = Pattern.ExCombineString(
                    Common.Settings.PBSettingsV3.Achievement.StringAchievement[41].Msg,
                    (int)ParamLists[1],
                    num);
            }
            else
            {
                officename = Pattern.ExCombineString(
                    Common.Settings.PBSettingsV3.Achievement.StringAchievement[41 + (int)ParamLists[0]].Msg,
                    (int)ParamLists[1],
                    (int)ParamLists[2],
                    num);
            }

            return officename;
        }
    }

    public override void ClickGo()
    {
        GoToOffice();
    }
}
