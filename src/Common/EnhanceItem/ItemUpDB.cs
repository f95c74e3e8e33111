/*
 * The owned-item form of ItemUpBase, used by the resource system. It stores a quantity, loads an
 * icon, builds tip text and pooled prefab views, and reads label strings from the basic string
 * table. The Json constructor reads the config id and count from db[1], and the id-only
 * constructor builds the item with a count of zero.
 */
using Common.Data;
using Common.Settings.TablesV3;
using UnityEngine;

namespace Common.EnhanceItem {
    /// <summary>
    /// 大宗師寶物道具 - 資料
    /// </summary>
    public class ItemUpDB : ItemUpBase, IResourceItem {
        /// <summary>
        /// Quantity set at construction and returned by Number. Count starts equal to it but can be
        /// changed on its own.
        /// </summary>
        int _num;
        public ItemUpDB(int configID, int num) : base(configID) {
            _num = num;
            Count = num;
        }

        /// <summary>
        /// Expects db[1] to be [config id, count].
        /// </summary>
        public ItemUpDB(Json db) : this(db[1][0].IntValue, db[1][1].IntValue) {
        }

        public ItemUpDB(int itemID) : this(itemID, 0) {
        }

        public int Count {
            get;
            set;
        }

        public override int Number {
            get {
                return _num;
            }
        }

        public ResourceItemType ResourceType {
            get { return ResourceItemType.ITEM_UP; }
        }

        public string ResourceName {
            get { return Name; }
        }
        public void AddToResource() {

        }

        public Texture ResourceIcon {
            // The path is built from the numeric ResourceType and the item id; the as-cast gives
            // null when the asset is missing or is not a Texture.
            get { return Resources.Load("images/items/item_" + (int)ResourceType + "_" + Id) as Texture; }
        }
        public void ShowTip(GameObject parent) {
            // Shows the tip 50 units above the parent's position, with z set to 0.
            TipManager.ShowTip(Tip.TipID.ItemTip, TipMsg, new Vector3(parent.transform.position.x, parent.transform.position.y + 50, 0), null);
        }

        string TipMsg {
            get {
                // Name, then the stat label, then Mete; an HP item with Mete 30 reads as its name,
                // the HP label and +30.
                return string.Format("{0}   {1}+{2}", ResourceName, GetMeteStr, Mete);
            }
        }
        public GameObject AddIconObj(GameObject parent, object[] param = null) {
            // Each view is loaded from ResourcePool with this item as its data; the icon, small
            // card and big card each use their own prefab.
            BaseResourceObj itemUp = ResourcePool.Instance.Load(parent, "prefabs/ResourceItem/Icon/EnhancelItemIconPf", this, param);
            return itemUp.gameObject;
        }
        /// <summary>
        /// Virtual, so a subclass can load a different small card.
        /// </summary>
        public virtual GameObject AddSmallCardObj(GameObject parent, object[] param = null) {
            BaseResourceObj itemUp = ResourcePool.Instance.Load(parent, "prefabs/ResourceItem/SmallCard/ItemUpSmallCard", this, param);
            return itemUp.gameObject;
        }
        public GameObject AddBigCardObj(GameObject parent, object[] param = null) {
            BaseResourceObj itemUp = ResourcePool.Instance.Load(parent, "prefabs/ResourceItem/BigCard/ItemBigCard", this, param);
            return itemUp.gameObject;
        }

        public int Star {
            get { return SettingsData.Star; }
        }

        public string UsingTypeName {
            get {
                // The label row is chosen by the numeric ResourceType value.
                return Settings.PBSettingsV3.Basic.StringBasic[(int)ResourceType].CnName;
            }
        }

        public string UsingDescriptionMsg {
            get {
                return Settings.PBSettingsV3.Basic.StringBasic[1015].CnName;
            }
        }

        public string UsingTypeMsg {
            get {
                return Settings.PBSettingsV3.Basic.StringBasic[3004].CnName.ExCombineString(GetMeteStr, Mete);
            }
        }


    }
}
