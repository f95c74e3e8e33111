/*
 * Describes an army-level achievement. It builds the required army from ParamLists to get its star
 * and name, adds the player's current level for that army when it is unlocked, and on Go opens the
 * technology screen on that army's tab.
 */
using Assets.Common.Scripts.Datas;
using Assets.Common.Scripts.Datas.UIData;
using UnityEngine;
using Common.Players;

public class Achieve3 : AchieveBase
{
    public override AchieveUnlockType AchieveType { get { return AchieveUnlockType.ArmyLevel; } }

    public override int PatternId { get { return 3; } }

    public override bool Hyperlink { get { return true; } }

    public override string DefaultStr
    {
        get
        {
            string unknownstr = Common.Settings.PBSettingsV3.Achievement.StringAchievement[14].Msg;

            string knownstr = Common.Settings.PBSettingsV3.Achievement.StringAchievement[15].Msg;

            string nowlevel;

            PlayerNewArmy nowarm;

            // A locked army is not looked up; the plain string at entry 14 is shown in place of a
            // level.
            if (Common.Data.PBDatas.PlayerData.IsUnLockArmy((int)ParamLists[0]))
            {
                nowarm = Common.Data.PBDatas.PlayerData.GetArmyById((int)ParamLists[0]);

                nowlevel = knownstr.ExCombineString(nowarm.Level);
            }
            else
            {
                nowlevel = unknownstr;
            }

            // Star and name come from an army built from the parameters, not from the player's
            // data, so they describe the required army.
            PlayerNewArmy parm = new PlayerNewArmy((int)ParamLists[0], (int)ParamLists[1], (int)ParamLists[2]);

            return Pattern.ExCombineString(
                parm.Star,
                parm.Name,
                ParamLists[2],
                nowlevel);
        }
    }

    public override void ClickGo()
    {
        TechnologyUIData data = (TechnologyUIData)Common.Data.PBDatas.UIDatas.UI(SID.TechnologyController);

        int id = (int)ParamLists[0];

        PlayerNewArmy nowarm = new PlayerNewArmy(id);

        // The tab is set from the army's Attribute before the screen is opened.
        data.NowTab = nowarm.Attribute;

        CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.TechnologyController, SID.MainMenuController));
    }
}
