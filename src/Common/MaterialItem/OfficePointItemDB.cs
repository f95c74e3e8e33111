/*
 * Gives an office point item an amount and plugs it into the resource interfaces for icon, tip and
 * big card display. AddToResource credits the amount to the user. It can be built from an id and a
 * count, or from a reply Json whose element 1 holds the pair [id, amount]. Unlike the light stone
 * and soul items, it does not expose ItemID, OwnAmount or Disparity.
 */
using static Common.Data.PBDatas;
using Common.Settings;
using UnityEngine;

namespace Common.MaterialItem
{
    public class OfficePointItemDB:OfficePointItemBase, IResourceItem
    {
        private int _num;

        public OfficePointItemDB(int configID, int num)
            : base(configID)
        {
            _num = num;
            // Count starts equal to the amount but can be changed later; Number always returns the
            // constructor value.
            Count = num;
        }

        /// <summary>
        /// For a reply shaped [x, [2, 40]], this builds item 2 with amount 40.
        /// </summary>
        public OfficePointItemDB(Json db)
            : this(db[1][0].IntValue, db[1][1].IntValue)
        {
            
        }

        public int Count { get; set; }
        #region overridden members of OfficePointItemBase

        public override int Number
        {
            get
            {
                return _num;
            }
        }
        #endregion



        #region IResource implementation

        public ResourceItemType ResourceType
        {
            get
            {
                return ResourceItemType.OFFICE_POINT;
            }
        }

        /// <summary>
        /// Reuses the numeric Id directly as the office point kind, so the ids must match that
        /// enum's values.
        /// </summary>
        public OfficePointItemType OfficePointType
        {
            get
            {
                return (OfficePointItemType)Id;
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
            UserData.AddOfficePoint(Id, Number);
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

        /// <summary>
        /// No small card exists for office points, so this logs and returns null; callers must
        /// handle the null.
        /// </summary>
        public virtual GameObject AddSmallCardObj(GameObject parent, object[] param = null)
        {
            DebugEx.LogError("[" + ResourceType + "]資源沒有對應的小卡!");
            return null;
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
                return Settings.PBSettingsV3.Basic.StringBasic[(int)ResourceType].CnName;
            }

        }


        public string UsingDescriptionMsg
        {
            get
            {
                // Fills a template from the basic string table with the player's current holding
                // of this kind and the shared maximum, both read fresh from UserData on each
                // access.
                int ownAmount = UserData.GetOfficePointNum(OfficePointType);
                int maxAmount = UserData.OfficePointMax;
                return StringExtension.ExCombineString(Settings.PBSettingsV3.Basic.StringBasic[1022].CnName, ownAmount, maxAmount);
            }
        }


        public string UsingTypeMsg
        {
            get
            {
                return Settings.PBSettingsV3.Basic.StringBasic[3009].CnName;
            }
        }


        #endregion

    }


}
