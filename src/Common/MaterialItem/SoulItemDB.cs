/*
 * Gives a soul material an amount and plugs it into the resource interfaces, so UI code can show
 * its icon, tip, small card and big card. AddToResource credits the user with the amount. It can
 * be built from an id and a count, or from a reply Json whose element 1 holds the pair [id,
 * amount]. OwnAmount and Disparity compare the amount against what the player holds now.
 */
using static Common.Data.PBDatas;
using Common.Settings;
using UnityEngine;

namespace Common.MaterialItem
{
    public class SoulItemDB : SoulItemBase, IResourceID, IResourceItem
    {
        private int _num;

        public SoulItemDB(int configID, int num)
            : base(configID)
        {
            _num = num;
            // Count starts equal to the amount but can be changed later; Number always returns the
            // constructor value.
            Count = num;
        }

        /// <summary>
        /// For a reply shaped [x, [7, 5]], this builds item 7 with amount 5.
        /// </summary>
        public SoulItemDB(Json db)
            : this(db[1][0].IntValue, db[1][1].IntValue)
        {
            
        }

        public int Count { get; set; }

        #region overridden members of SoulItemBase

        public override int Number
        {
            get
            {
                return _num;
            }
        }
        #endregion

        #region IResourceID implementation

        public int ItemID
        {
            get
            {
                return Id;
            }
        }

     

        #endregion

        #region ownAmount & Disparity

        public int OwnAmount
        {
            get
            {
                // Reads the player's current holding from UserData on every access, so the value
                // is never cached.
                return UserData.GetSoulItemNum(Id);
            }  
        }

        /// <summary>
        /// The shortfall between the amount needed and the amount owned, never below zero; needing
        /// 5 and owning 2 gives 3, and owning 9 gives 0.
        /// </summary>
        public int Disparity
        {
            get
            {
                if(OwnAmount >= Number)
                    return 0;
                else
                    return Number - OwnAmount;
            }

        }


        #endregion

        #region IResource implementation

        public ResourceItemType ResourceType
        {
            get
            {
                return ResourceItemType.SOUL;
            }
        }

        public string ResourceName
        {
            get
            {
                return Name;
            }
        }

        public void AddToResource()
        {
            // Credits Number, the constructor amount, not the changeable Count.
            UserData.AddSoulItem(Id, Number);
        }

        #endregion

        #region IResourceIcon members

        public Texture ResourceIcon
        {
            get
            {
                // Builds the path from the numeric resource type and Id, without a file extension,
                // as Resources.Load expects; the result is null if no Texture is found.
                return Resources.Load("images/items/item_" + (int)ResourceType + "_" + Id) as Texture;
            }
        }

        #endregion

        #region IResourceTip members

        public void ShowTip(GameObject parent)
        {
            // Places the name tip 50 units above the parent's position.
            TipManager.ShowTip(Tip.TipID.NAME, ResourceName, new Vector3(parent.transform.position.x, parent.transform.position.y + 50, 0));
        }

        #endregion



        #region IResourceShowUI members

        public GameObject AddIconObj(GameObject parent, object[] param = null)
        {
            BaseResourceObj obj = ResourcePool.Instance.
                Load(
                    parent, 
                    "prefabs/ResourceItem/Icon/CommonItemIcon", 
                    this as IResourceItem,
                    param
                );
            return obj.gameObject;
        }

        public virtual GameObject AddSmallCardObj(GameObject parent, object[] param = null)
        {
            // Unlike the other two item kinds, souls do have a small card, loaded from the shared
            // small-card prefab.
            BaseResourceObj obj = ResourcePool.Instance.
                Load(
                    parent, 
                    "prefabs/ResourceItem/SmallCard/CommonSmallCard", 
                    this as IResourceItem,
                    param
                );
            return obj.gameObject;
        }

        public GameObject AddBigCardObj(GameObject parent, object[] param = null)
        {
            BaseResourceObj obj = ResourcePool.Instance.
                Load(
                    parent, 
                    "prefabs/ResourceItem/BigCard/ItemBigCard", 
                    this as IResourceItem,
                    param
                );
            return obj.gameObject;
        }

        #endregion

        #region IResourceUsingMsg

        public string UsingTypeName
        {
            get
            {
                // The label comes from the basic string table, indexed by the resource type's
                // numeric value.
                return PBSettingsV3.Basic.StringBasic[(int)ResourceType].CnName;
            }
        }

        public string UsingDescriptionMsg
        {
            get
            {
                return PBSettingsV3.Basic.StringBasic[1010].CnName;
            }
        }


        public string UsingTypeMsg
        {
            get
            {
                return PBSettingsV3.Basic.StringBasic[3007].CnName;
            }
        }


        #endregion

    }


}
