/*
 * Icon for a buff item that shows the jigsaw piece the buff belongs to. Initialisation activates
 * the object and starts a coroutine. That coroutine empties the container, fetches the jigsaw
 * bundle described by the buff's map settings row, places the loaded jigsaw under the container,
 * swaps every grid cell's sprite for GrideSp, and then fills in the piece index and the level
 * text. Clearing removes the placed jigsaw again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Common.MaterialItem;
using Common.Settings.TablesV3;
using Engine.Datas;
using HeavyDutyInspector;

namespace Common.UI {
    public class BuffItemIcon : BaseResourceObj {
        /// <summary>
        /// 拼圖圖片更換
        /// </summary>
        [Comment("拼圖圖片更換")]
        public Sprite GrideSp;

        /// <summary>
        /// 裝拼圖容器
        /// </summary>
        [Comment("裝拼圖容器")]
        public GameObject JsContrainer;
        /// <summary>
        /// 拼圖編號
        /// </summary>
        [Comment("拼圖編號")]
        public Text JsIndexTxt;
        /// <summary>
        /// Buff 型態的等級
        /// </summary>
        [Comment("Buff 型態的等級")]
        public Text BuffLevelTxt;
        protected override void InitialUIInfo() {
            base.InitialUIInfo();
            // The object is activated before the coroutine starts, because a MonoBehaviour
            // coroutine can't start on an inactive object.
            this.gameObject.SetActive(true);
            StartCoroutine(InitialJigsaw());
        }

        /// <summary>
        /// The cast requires the bound item to be a BuffItemBase.
        /// </summary>
        private IEnumerator InitialJigsaw() {
            var info = (BuffItemBase)Item;
            // Built from the same jigsaw id only so the piece index can be read for the index
            // text.
            var jigsawInfo = new JigSawItemBase(info.JigsawId);
            // Emptied before loading so that a reused icon doesn't keep the previous jigsaw.
            JsContrainer.ExRemoveAllChildren();

            var data = Settings.PBSettingsV3.Map.Jigsaw[info.JigsawId];
            var req = new JigsawBundleRequest(data.BundlePath, data.BundleVer, data.JigsawName, data.BundleName);
            req.StorageType = StorageType.Not;
            // The request is marked StorageType.Not, and req.Jigsaw is read only after GetJigsaw's
            // coroutine has finished.
            yield return StartCoroutine(data.GetJigsaw(req));

            var jigsawObj = JsContrainer.ExAddChild(req.Jigsaw);
            //格子發光效果
            var length = jigsawObj.transform.childCount;
            // Every direct child of the loaded jigsaw must carry an Image, since its sprite is
            // replaced without a check.
            for (int i = 0; i < length; i++) {
                var gride = jigsawObj.transform.GetChild(i);
                var img = gride.GetComponent<Image>();
                img.sprite = GrideSp;
            }


            //序號
            SetTextContent(JsIndexTxt, Settings.PBSettingsV3.String[1568].Msg.ExCombineString(
                jigsawInfo.JigsawIndex));
            //Buff Level
            BuffLevelTxt.text = "Lv." + info.Level.ToString();
        }

        /// <summary>
        /// Removing the children here matches the emptying at the start of InitialJigsaw.
        /// </summary>
        protected override void ClearUIInfo() {
            base.ClearUIInfo();

            //清除拼圖
            JsContrainer.ExRemoveAllChildren();
        }
    }
}
