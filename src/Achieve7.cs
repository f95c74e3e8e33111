/*
 * Describes a map battle-count achievement across the maps in ParamLists[0], linking only for a
 * single-map target and opening the first listed map on Go.
 */
using Assets.Common.Scripts.Datas;

public class Achieve7 : AchieveBase
{

    public override AchieveUnlockType AchieveType { get { return AchieveUnlockType.MapBattleCount; } }

    public override int PatternId { get { return 7; } }

    public override bool Hyperlink { get { return IsSingleMapTarget(ParamLists[0]); } }

    public override int DefaultNum { get { return (int)ParamLists[1]; } }

    public override string DefaultStr
    {

        get
        {
            string map = GetMultipleMapName(ParamLists[0]);
            int num = (Solve ? (int)ParamLists[1] : ServerData);

            return Pattern.ExCombineString(
                map,
                (int)ParamLists[1],
                num);
        }
    }

    public override void ClickGo()
    {
        int mapid = (int)ParamLists[0][0];

        // Maps in area 7 open only once the sea button is unlocked; otherwise a fixed OK message
        // is shown, and the return keeps the general GoToMap below from running.
        if (Common.Settings.PBSettingsV3.Map[mapid].Area == 7)
        {
            if (MapSeaBtn.UnLockYet)
            {
                GoToMap(mapid);
            }
            else CommonMessage.createOkUI("等級不足, 尚未開放", null);
            return;
        }

        GoToMap(mapid);
    }
}
