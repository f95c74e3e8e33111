/*
 * Base for resource items that carry a count. The constructor reads the count from the Json
 * record, and each concrete subclass supplies the resource type and how the item is credited to
 * the player. Name, icon texture and usage texts are all derived from the resource type, through
 * the settings tables and through a Resources path built from the type's integer value. Icon and
 * big-card objects are made by loading shared prefabs through ResourcePool, with this item passed
 * in; a working small card must come from a subclass.
 */
using Common.Data;
using Common.Settings;
using UnityEngine;

namespace Common {
    /// <summary>
    /// 可數量的資源素材
    /// </summary>
    public abstract class CountableResourceItem : IResourceItem {
        /// <summary>
        /// 資源類型
        /// </summary>
        public abstract ResourceItemType ResourceType { get; }

        /// <summary>
        /// 資源的數量
        /// </summary>
        public int Count { get; set; }

        /// <summary>
        /// 素材的名稱
        /// </summary>
        public virtual string ResourceName { get { return PBSettingsV3.Basic.GetResourceName(ResourceType); } }
        /// <summary>
        /// 素材圖片
        /// </summary>
        public Texture ResourceIcon { get { return (Texture)Resources.Load("images/items/item_" + (int)ResourceType); } }

        public void ShowTip(GameObject parent) {
            // The tip text joins the name and the count, so a count of 5 gives the name followed
            // by "x5". The tip is placed 50 units above the parent's position, with z set to 0.
            TipManager.ShowTip(Tip.TipID.NormalTip, ResourceName + "x" + Count, new Vector3(parent.transform.position.x, parent.transform.position.y + 50, 0));
        }

        /// <summary>
        /// 資源的基本建構式
        /// </summary>
        /// <param name="db"></param>
        public CountableResourceItem(Json db) {
            // The count is taken from index 1 of the record; nothing else in the record is read
            // here.
            Count = db[1].IntValue;
        }

        /// <summary>
        /// 把資源加到玩家身上
        /// </summary>
        public abstract void AddToResource();
        /// <summary>
        /// 在parent下面產生資源的Icon物件(不會跟其他的零件重疊)
        /// </summary>
        /// <param name="parent">要加到哪個物件裡面</param>
        /// <param name="param">額外的自訂義參數格式，請看個別的零件定義</param>
        public virtual GameObject AddIconObj(GameObject parent, object[] param = null) {
            // Subclasses that don't override this all share one icon prefab, with this item and
            // param handed to ResourcePool.Load.
            var res = ResourcePool.Instance.Load(parent, "prefabs/ResourceItem/Icon/CommonItemIcon", this, param);
            return res.gameObject;
        }
        /// <summary>
        /// 在parent下面產生小卡物件
        /// </summary>
        /// <param name="parent">要加到哪個物件裡面</param>
        /// <param name="param">額外的自訂義參數格式，請看個別的零件定義</param>
        public virtual GameObject AddSmallCardObj(GameObject parent, object[] param = null) {
            // The default only logs an error naming the resource type and returns null, so callers
            // get null unless a subclass overrides this.
            DebugEx.LogError("[" + ResourceType + "]資源沒有對應的小卡!");
            return null;
        }
        /// <summary>
        /// 在parent下面產生大卡物件
        /// </summary>
        /// <param name="parent">要加到哪個物件裡面</param>
        /// <param name="param">額外的自訂義參數格式，請看個別的零件定義</param>
        public GameObject AddBigCardObj(GameObject parent, object[] param = null) {
            // Not virtual, so every countable item uses the same big-card prefab.
            var res = ResourcePool.Instance.Load(parent, "prefabs/ResourceItem/BigCard/ItemBigCard", this, param);
            return res.gameObject;
        }

        /// <summary>
        /// 此道具用法的類型名稱
        /// </summary>
        public virtual string UsingTypeName { get { return PBSettingsV3.Basic.StringBasic[(int)ResourceType].CnName; } }
        /// <summary>
        /// 此道具用法的類型訊息
        /// </summary>
        public virtual string UsingTypeMsg { get { return ResourceName; } }
        /// <summary>
        /// 此道具用法的描述
        /// </summary>
        public virtual string UsingDescriptionMsg { get { return string.Empty; } }
    }
}
