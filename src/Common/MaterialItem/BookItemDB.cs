/*
 * Holds a stack of one book item as a resource: a config ID plus an amount, built directly or from
 * a Json record. The amount given at construction is fixed as Number, while Count starts at the
 * same value but can be changed later without affecting Number. Number is compared with the
 * player's held books to report a shortfall, AddToResource adds Number to user data, and the item
 * renders through shared icon, small-card and big-card prefabs.
 */
using UnityEngine;

namespace Common.MaterialItem
{
    public class BookItemDB : BookItemBase, IResourceID, IResourceItem
    {
        private readonly int _num;

        public BookItemDB(int configID, int num) : base(configID)
        {
            _num = num;
            Count = num;
        }

        /// <summary>
        /// The Json payload db[1] holds the config ID at index 0 and the amount at index 1.
        /// </summary>
        public BookItemDB(Json db) : this(db[1][0].IntValue, db[1][1].IntValue)
        {
        }

        public int Count { get; set; }

        public override int Number
        {
            get { return _num; }
        }

        public int ItemID
        {
            get { return Id; }
        }

        public int OwnAmount
        {
            get { return Data.PBDatas.UserData.GetBookItemNum(Id); }
        }

        public int Disparity
        {
            get
            {
                // This is the shortfall against held books and is never negative: Number 5 with 2
                // owned gives 3, and with 7 owned gives 0.
                if (OwnAmount >= Number)
                    return 0;
                return Number - OwnAmount;
            }
        }

        public ResourceItemType ResourceType
        {
            get { return ResourceItemType.BOOK; }
        }

        public string ResourceName
        {
            get { return Name; }
        }

        public void AddToResource()
        {
            // Adds Number, the amount fixed at construction, not the current Count.
            Data.PBDatas.UserData.AddBookItem(Id, Number);
        }

        public Texture ResourceIcon
        {
            get
            {
                // Loads a Resources texture whose name is built from the resource type's integer
                // value and the book ID.
                return (Texture) Resources.Load("images/items/item_" + (int) ResourceType + "_" + Id);
            }
        }

        public void ShowTip(GameObject parent)
        {
            TipManager.ShowTip(Tip.TipID.ItemTip, ResourceName,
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
            BaseResourceObj obj = ResourcePool.Instance.Load(
                parent,
                "prefabs/ResourceItem/SmallCard/CommonSmallCard",
                this, param
                );
            return obj.gameObject;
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

        public string UsingDescriptionMsg
        {
            get
            {
                // Hero books get one description string, and every other book type gets the other.
                return BookType == BOOK_TYPE.HERO
                    ? Settings.PBSettingsV3.Basic.StringBasic[1008].CnName
                    : Settings.PBSettingsV3.Basic.StringBasic[1009].CnName;
            }
        }

        public string UsingTypeMsg
        {
            get { return Settings.PBSettingsV3.Basic.StringBasic[3010].CnName; }
        }
    }
}
