/*
 * Icon for an army chip. Initialisation casts the bound item to ArmyChipDB, requests the chip's
 * image, writes the count as "X n", sets the star icon and shows the count holder. Clearing
 * releases the texture, and HideCount switches the count holder off until the next initialisation
 * turns it back on.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;
using C = Common.Settings.PBSettingsV3;
using Common;
using Common.Data;
using Engine.Net;
using Engine.Message;

namespace Common.UI {
    public class ArmyChipItemIcon : BaseResourceObj {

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
            // The cast throws if Item is anything other than an ArmyChipDB.
            ArmyChipDB data = (ArmyChipDB)Item;            
            // The texture is requested on a separate coroutine, so the image can appear after this
            // method has returned.
            CoroutineV2.StartCoroutine(RequestTexture(UIImage,string.Format("images/ArmyChipIcon/{0}.png", data.Img), 1));
            SetTextContent(UINumber,string.Format("X {0}", data.Count));
            MainControl.Instance.SourceManager.StarIconSetting.Set(UIStarImage, data.Star);
            // The count is re-shown on every initialisation, which undoes an earlier HideCount on
            // a reused icon.
            UINumObj.SetActive(true);
        }

        protected override void ClearUIInfo() {
            base.ClearUIInfo();
            ClearTexture(UIImage);
        }

        public override void HideCount() {
            UINumObj.SetActive(false);
        }
    }

}
