/*
 * Shows one required resource and whether the player holds enough of it. Initial compares the
 * required count with the player's holding, stores the result in Enought, toggles the satisfied
 * and lacking markers, writes the shortfall in red, puts the item's icon in the container and
 * activates the object. Disable hides it again.
 */
using UnityEngine;
using UnityEngine.UI;
using Common;
using Common.Data;
using Common.Settings;
using Common.Settings.TablesV3;
using Engine.Datas;
using Engine.Message;
using Engine.Net;
using HeavyDutyInspector;

namespace Common.UI {
    public class CommonItemEx : MonoBehaviour {
        [Comment("滿足Icon")]
        public GameObject Tip;
        [Comment("共用資源素材不足 ")]
        public GameObject Lack;
        [Comment("共用資源素材不足 Text")]
        public Text LackTxt;

        [Comment("共用資源素材容器")]
        public GameObject ItemContainer;

        public void Initial(IResourceItem item) {
            // Old icons are removed first so that repeated calls don't stack icons in the
            // container.
            ItemContainer.ExRemoveAllChildren();
            //取得玩家擁有的素材數量
            var hasCount = PBDatas.UserData.GetUserResourceNum(item);
            //取得差值
            var deltaCount = item.Count - hasCount;

            //是否素材足夠
            Enought = deltaCount <= 0;

            // Exactly one of Tip and Lack is active; holding as many as required or more counts as
            // enough.
            Tip.SetActive(Enought);
            Lack.SetActive(!Enought);
            //更改UI
            if (!Enought) {
                //缺
                var count = deltaCount <= 999 ? "尚缺"+deltaCount : "尚缺999+";
                // The shortfall is capped for display: needing 10 while holding 3 shows 7, while a
                // shortfall of 1200 shows 999+.
                LackTxt.text = "<color='#e63232'>" + count + "</color>";
            }
            var itemObj = item.AddIconObj(ItemContainer);
            gameObject.SetActive(true);
        }

        /// <summary>
        /// 夠了
        /// </summary>
        public bool Enought { get; private set; }
        /// <summary>
        /// 不使用道具方式
        /// </summary>
        public void Disable() {
            gameObject.SetActive(false);
        }

    }
}
