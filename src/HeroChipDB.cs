/*
 * Hero-chip reward that reuses PlayerBase for the hero identified by data[1][0], with data[1][1]
 * as the chip amount. The IResourceID members compare that amount with the chips the user already
 * owns. AddToResource adds Count chips under CardId. The icon and small card load chip prefabs,
 * while the big card is taken from a fresh PlayerBase for the same card.
 */
using UnityEngine;
using Common.Settings;
using Common.Data;
using Common.Players;

public class HeroChipDB : PlayerBase, IResourceID
{
    public HeroChipDB(Json data) : base(data[1][0].IntValue)
    {
        Count = data[1][1].IntValue;
    }

    public int Count { get; set; }

    public virtual int ItemID
    {
        get { return CardId; }
    }

    public int OwnAmount
    {
        get { return PBDatas.UserData.GetHeroChipItemNum(ItemID); }
    }

    public int Disparity
    {
        // Shortfall against the owned count, never negative. For example, Count 10 with 4 owned
        // gives 6, and 12 owned gives 0.
        get { return (OwnAmount >= Count) ? 0 : Count - OwnAmount; }
    }

    public override ResourceItemType ResourceType { get { return ResourceItemType.HERO_CHIP; } }
    public override string ResourceName { get { return ChipName; } }

    public override void AddToResource()
    {
        PBDatas.UserData.AddHeroChipItem(ItemID, Count);
    }

    public override GameObject AddIconObj(GameObject parent, object[] param = null)
    {
        var obj = ResourcePool.Instance.Load(parent,
            "prefabs/ResourceItem/Icon/HeroChipIcon", this, param);
        return obj.gameObject;
    }

    public override GameObject AddSmallCardObj(GameObject parent, object[] param = null)
    {
        var obj = ResourcePool.Instance.Load(parent,
            "prefabs/ResourceItem/SmallCard/HeroChipSmallCard", this, param);
        return obj.gameObject;
    }

    public override GameObject AddBigCardObj(GameObject parent, object[] param = null)
    {
        // A separate PlayerBase is built from CardId so the hero's own big card is shown rather
        // than the chip item.
        var player = new Common.Players.PlayerBase(CardId);
        GameObject obj = player.AddBigCardObj(parent);
        return obj;
    }

    public string ChipName
    {
        get
        {
            // Appends the Basic row text, indexed by the ResourceType enum value, to the hero
            // name.
            return string.Format("{0}{1}", Name, PBSettingsV3.Basic[(int)ResourceType].CnName);
        }
    }

    public override string UsingDescriptionMsg
    {
        get
        {
            return Common.Settings.PBSettingsV3.Basic.StringBasic[1012].CnName;
        }
    }

    public override string UsingTypeMsg
    {
        get
        {
            return Common.Settings.PBSettingsV3.Basic.StringBasic[3022].CnName;
        }
    }
}
