/*
 * A block panel in which every cell owns a block object cloned from SourceBlockObj, and which can
 * gather under that block the objects other panels hold at the same index. AddFocusObj and Collect
 * reparent the floor, attribute, player and player-info objects from the panels on
 * BController.MapManager onto the block, so they follow the block's transform. RestoreObj returns
 * each object to its own panel's bridge through BindBridge. Only transforms change: the other
 * panels keep their dictionary entries, which is how RestoreObj finds the objects again.
 */
using UnityEngine;
using Battle.Data;

namespace Battle.View
{
    /// <summary>
    /// 格子面板
    /// </summary>
    public class BVMapBlockPanel : BVBaseMapPanel<BVMapBlockObj>
    {
        /// <summary>
        /// 格子物件來源
        /// </summary>
        [HeavyDutyInspector.Comment("格子物件來源", HeavyDutyInspector.CommentType.Info)]
        public BVMapBlockObj SourceBlockObj;

        /// <summary>
        /// 空橋樑替換為格子物件
        /// </summary>
        protected override void AddBridges(int index)
        {
            // The base call must run first so that _bridges[index] exists when AddObj binds the
            // new block to it.
            base.AddBridges(index);
            // This runs from Awake for every cell, so SourceBlockObj must already be assigned in
            // the inspector.
            BVMapBlockObj obj = this.gameObject.ExAddChild(this.SourceBlockObj.gameObject, null, true).GetComponent<BVMapBlockObj>();
            AddObj(index, obj);
        }

        #region 消除表現

        /// <summary>
        /// 顯示提示框
        /// </summary>
        public void ShowPrompt(int index, bool isLawful)
        {
            // There is no null check; this relies on the cell still holding a block, which
            // AddBridges provides for every cell.
            GetMapObj(index).ShowSelectPrompt(isLawful);
        }
        /// <summary>
        /// 隱藏提示框
        /// </summary>
        public void HidePrompt(int index)
        {
            GetMapObj(index).HideSelectPrompt();
        }

        /// <summary>
        /// 消除表現 (拉起被消行列)
        /// </summary>
        public void AddFocusObj(int index)
        {
            BVMapBlockObj target = GetMapObj(index);
            // 拉起 - 屬性格
            BVMapAttributeObj attributee = BController.MapManager.AttributePanel.GetMapObj(index);
            if (attributee != null)
            {
                attributee.OnFocusStart();
                // Passing false keeps the object's local position, so it stays at the same offset
                // inside the block.
                attributee.transform.SetParent(target.transform, false);
            }

            // 拉起 - 玩家
            BVMapPlayerObj player = BController.MapManager.PlayerPanel.GetMapObj(index);
            if (player != null)
            {
                // The player is flagged ready and its info object is hidden while lifted;
                // RestoreObj reverses both changes.
                player.SetReadyAction(true);
                player.transform.SetParent(target.transform, false);
            }

            BVMapPlayerInfoObj info = BController.MapManager.InfoPanel.GetMapObj(index);
            if (info != null)
            {
                info.gameObject.SetActive(false);
                info.transform.SetParent(target.transform, false);
            }
        }

        /// <summary>
        /// 消除表現 (收置被消行列)
        /// </summary>
        public BVMapBlockObj Collect(int index)
        {
            // Unlike AddFocusObj, this also lifts the floor object and changes no flags or
            // visibility; the block is returned to the caller with everything attached.
            BVMapBlockObj target = GetMapObj(index);

            // 拉起 - 義質
            BVMapFloorObj floor = BController.MapManager.FloorPanel.GetMapObj(index);
            if (floor != null)
            {
                floor.transform.SetParent(target.transform, false);
            }

            // 拉起 - 屬性格
            BVMapAttributeObj attributee = BController.MapManager.AttributePanel.GetMapObj(index);
            if (attributee != null)
            {
                attributee.transform.SetParent(target.transform, false);
            }

            // 拉起 - 玩家
            BVMapPlayerObj player = BController.MapManager.PlayerPanel.GetMapObj(index);
            if (player != null)
            {
                player.transform.SetParent(target.transform, false);
            }

            BVMapPlayerInfoObj info = BController.MapManager.InfoPanel.GetMapObj(index);
            if (info != null)
            {
                info.transform.SetParent(target.transform, false);
            }

            return target;
        }

        /// <summary>
        /// 消除表現 (還原被消行列)
        /// </summary>
        public void RestoreObj(int index)
        {
            // 還原 - 義質
            BVMapFloorObj floor = BController.MapManager.FloorPanel.GetMapObj(index);
            if (floor != null)
            {
                // BindBridge also resets local position and scale, undoing any offset picked up
                // while the object was under the block.
                BController.MapManager.FloorPanel.BindBridge(index, floor);
            }

            // 還原 - 屬性格
            BVMapAttributeObj attributee = BController.MapManager.AttributePanel.GetMapObj(index);
            if (attributee != null)
            {
                // OnFocusStop pairs with OnFocusStart in AddFocusObj, but it is also called for
                // attributes gathered by Collect, which never received OnFocusStart.
                attributee.OnFocusStop();
                BController.MapManager.AttributePanel.BindBridge(index, attributee);
            }

            // 還原 - 玩家
            BVMapPlayerObj player = BController.MapManager.PlayerPanel.GetMapObj(index);
            if (player != null)
            {
                player.SetReadyAction(false);
                BController.MapManager.PlayerPanel.BindBridge(index, player);
            }

            BVMapPlayerInfoObj info = BController.MapManager.InfoPanel.GetMapObj(index);
            if (info != null)
            {
                info.gameObject.SetActive(true);
                BController.MapManager.InfoPanel.BindBridge(index, info);
            }
        }

        #endregion
    }
}
