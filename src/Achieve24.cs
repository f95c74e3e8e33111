/*
 * Describes a total-resource-spending achievement by resolving a resource item from ParamLists and
 * filling the pattern with that item's count and name and the current progress.
 */
using Assets.Common.Scripts.Datas;
using UnityEngine;

public class Achieve24 : AchieveBase
{
    public override AchieveUnlockType AchieveType { get { return AchieveUnlockType.SpendResourceTotal; } }

    public override int PatternId { get { return 26; } }

    public override int DefaultNum { get { return (int)ParamLists[2]; } }

    public override string DefaultStr
    {
        get
        {
            int now = (Solve ? (int)ParamLists[2] : ServerData);

            // ParamLists[2], which is also the target, is passed before ParamLists[1].
            IResourceItem item = Common.Resource.PBResource.GetResoureItemFromPackage(
                (ResourceItemType)((int)ParamLists[0]),
                (int)ParamLists[2],
                (int)ParamLists[1]);

            return Pattern.ExCombineString(
                item.Count,
                item.ResourceName,
                now);

        }
    }
}
