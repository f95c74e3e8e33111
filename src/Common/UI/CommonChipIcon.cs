/*
 * Icon for a common chip. It loads the icon image from the chip's settings, writes the count as "X
 * n" and sets the star icon. The optional Param decides whether the count is shown; HideCount
 * hides it, and clearing releases the texture.
 */
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;
using Common.Data;

namespace Common.UI {
    public class CommonChipIcon : BaseResourceObj {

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
            CommonChipDB data = (CommonChipDB)Item;
            // The file name uses the settings row's IconId rather than the item's own id, so chips
            // sharing an icon id share the image.
            CoroutineV2.StartCoroutine(RequestTexture(UIImage, string.Format("images/items/item_{0}_{1}.png", (int)data.ResourceType, data.SettingsData.IconId), 1));
            SetTextContent(UINumber, string.Format("X {0}", data.Count));
            MainControl.Instance.SourceManager.StarIconSetting.Set(UIStarImage, data.Id);
            //由參數決定是否顯示數量
            if (Param != null) {
                // When Param is set, its first element must be a bool; otherwise the unboxing cast
                // or the index throws.
                bool showCount = (bool)Param[0];
                UINumObj.SetActive(showCount);
            }
            else {
                // Without Param, the count is always shown.
                UINumObj.SetActive(true);
            }
        }

        public override void HideCount() {
            UINumObj.SetActive(false);
        }

        protected override void ClearUIInfo() {
            base.ClearUIInfo();
            ClearTexture(UIImage);
        }
    }
}
