/*
 * Represents an awakening reward for one hero as a resource item. It is built from a Json record,
 * shows itself through shared icon and big-card prefabs, and AddToResource records the awakening
 * in player data. Display text comes from settings string tables, with the hero's name taken from
 * a PlayerBase created for HeroId.
 */
using UnityEngine;

namespace Common.MaterialItem
{
    public class AwakeItemBase : IResourceItem
    {
        public AwakeItemBase(Json db)
        {
            // The payload is db[1]: element 0 is the hero ID and element 1 is the awakening index.
            HeroId = db[1][0].IntValue;
            AwakeIndex = db[1][1].IntValue;
            Player = new Players.PlayerBase(HeroId);
        }

        /// <summary>
        /// 目前Player都還是新的，請注意!
        /// </summary>
        /// <value>
        /// The player.
        /// </value>
        public Players.PlayerBase Player { get; set; }
        public int HeroId { get; set; }
        public int AwakeIndex { get; set; }

        public int Count { get; set; }

        public ResourceItemType ResourceType
        {
            get { return ResourceItemType.AWAKE; }
        }

        public string ResourceName
        {
            // The index is halved and shifted to a 1-based stage number, so indexes 0 and 1 both
            // show stage 1 and index 4 shows stage 3.
            get { return Settings.PBSettingsV3.String[3012].Msg.ExCombineString(AwakeIndex/2 + 1); }
        }

        public void AddToResource()
        {
            Data.PBDatas.PlayerData.SetAwake(HeroId, AwakeIndex);
        }

        public Texture ResourceIcon
        {
            get { return null; }
        }

        public void ShowTip(GameObject parent)
        {
            // The tip text joins the hero name and the resource name with a dash and is placed 50
            // units above the parent.
            TipManager.ShowTip(Tip.TipID.ItemTip, Player.Name + "-" + ResourceName,
                new Vector3(parent.transform.position.x, parent.transform.position.y + 50, 0));
        }

        public GameObject AddIconObj(GameObject parent, object[] param = null)
        {
            BaseResourceObj obj = ResourcePool.Instance.Load(
                parent,
                "prefabs/ResourceItem/Icon/CommonItemIcon",
                this, param
                );
            return obj.gameObject;
        }

        public GameObject AddSmallCardObj(GameObject parent, object[] param = null)
        {
            // This type has no small card; the call logs an error and returns null, so callers
            // must handle a null result.
            DebugEx.LogError("[" + ResourceType + "]資源沒有對應的小卡!");
            return null;
        }

        public GameObject AddBigCardObj(GameObject parent, object[] param = null)
        {
            BaseResourceObj obj = ResourcePool.Instance.Load(
                parent,
                "prefabs/ResourceItem/BigCard/ItemBigCard",
                this, param
                );
            return obj.gameObject;
        }

        public string UsingTypeName
        {
            get { return Settings.PBSettingsV3.Basic.StringBasic[(int) ResourceType].CnName; }
        }

        public string UsingTypeMsg
        {
            get { return Settings.PBSettingsV3.Basic.StringBasic[(int) 3018].CnName; }
        }

        public string UsingDescriptionMsg
        {
            get { return Settings.PBSettingsV3.Basic.StringBasic[(int) 1017].CnName; }
        }
    }
}
