/*
 * Icon for a building material. Initialisation casts the bound item, requests an image named by
 * resource type and item id, writes the count as "X n", sets the star icon and shows the count.
 * HideCount hides the count holder, and clearing releases the texture.
 */
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;
using C = Common.Settings.PBSettingsV3;
using Common;
using Common.Data;
using Engine.Net;
using Engine.Message;

namespace Common.UI {
    public class BuildingMaterialIcon : BaseResourceObj {

        /// <summary>
        /// 道具圖示
        /// </summary>        
        [Comment("道具圖示")]
        public RawImage UIImage;
        /// <summary>
        /// 道具數量
        /// </summary>
        [Comment("道具數量")]
        public Text UINumber;
        /// <summary>
        /// 顯示數量
        /// </summary>
        [Comment("顯示數量")]
        public GameObject UINumObj;
        /// <summary>
        /// Star圖示
        /// </summary>
        [Comment("Star圖示")]
        public Image UIStarImage;
        protected override void InitialUIInfo() {
            base.InitialUIInfo();
            // Throws if Item isn't a BuildingMaterialItem.
            BuildingMaterialItem data = (BuildingMaterialItem)Item;
            // The path joins the type's integer value and the item Id: type 12 with Id 3 gives
            // images/items/item_12_3.png. Unlike the chip icons, no third argument is passed to
            // RequestTexture.
            CoroutineV2.StartCoroutine(RequestTexture(UIImage, string.Format("images/items/item_{0}_{1}.png", (int)data.ResourceType, data.Id)));
            SetTextContent(UINumber, string.Format("X {0}", data.Count));
            MainControl.Instance.SourceManager.StarIconSetting.Set(UIStarImage, data.Star);

            UINumObj.SetActive(true);
        }

        /// <summary>
        /// Only takes effect until the next initialisation, which shows the count again.
        /// </summary>
        public override void HideCount() {
            UINumObj.SetActive(false);
        }

        protected override void ClearUIInfo() {
            base.ClearUIInfo();
            ClearTexture(UIImage);
        }

    }   
}
