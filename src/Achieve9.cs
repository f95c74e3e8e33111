/*
 * Shows a resource achievement using the name and count of the item resolved from ParamLists.
 */
using UnityEngine;
using Assets.Common.Scripts.Datas;



public class Achieve9 : AchieveBase
{
    public override AchieveUnlockType AchieveType { get { return AchieveUnlockType.Resource; } }

    public override int PatternId { get { return 9; } }

    public override string DefaultStr
    {
        get
        {
            IResourceItem item = Common.Resource.PBResource.GetResoureItemFromPackage(
                (ResourceItemType)((int)ParamLists[0]),
                (int)ParamLists[2],
                (int)ParamLists[1]);

            // A solved achievement shows the item count, which is also the displayed target, so
            // progress matches the target.
            int now = (Solve ? item.Count : ServerData);

            return Pattern.ExCombineString(
                item.ResourceName,
                item.Count,
                now);
        }
    }

}
