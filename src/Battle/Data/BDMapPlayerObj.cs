/*
 * Map object that wraps a BDPlayerObj so a unit can sit on a cell. Destroying it passes OnDestroy
 * on to the wrapped player, and its ToString tags the player's runtime type and model OrderId.
 */
using UnityEngine;

namespace Battle.Data
{
    /// <summary>地圖玩家</summary>
    public sealed class BDMapPlayerObj : BDMapBaseObj
    {
        public BDMapPlayerObj(BDPlayerObj modelObj)
        {
            BDPlayerObj = modelObj;
        }

        /// <summary>取得玩家物件</summary>
        public BDPlayerObj BDPlayerObj { get; private set; }

        public override void OnDestroy()
        {
            // A block's RemoveAllMapObj reaches the player's teardown through this override.
            BDPlayerObj.OnDestroy();
        }

        public override string ToString()
        {
            return string.Format("[P:{0},{1}]", BDPlayerObj.GetType().ToString(), BDPlayerObj.BDModel.OrderId);
        }
    }
}
