/*
 * Shows one team member's head icon, with an element-attribute sprite and a small card image. The
 * static addObject loads a normal or selected prefab, attaches it under the parent, and then calls
 * init with the player id.
 */
using static Common.Data.PBDatas;
using Common.Players;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;
namespace Assets.Edit.Scripts
{
    public class MainInHead : MonoBehaviour
    {
        [Comment("屬性 (0水,1火,2木,3雷)", CommentType.Info)]
        public Image UIAttribute;
        public Sprite[] AttributeSource;

        [Comment("卡片圖式", CommentType.Info)]
        public RawImage UIImage;

        private PlayerDB PlayerInfo { get; set; }

        /// <summary>
        /// Looks up the player by id and fills both images. An Attribute value of 1 selects
        /// AttributeSource[0], so the sprite array is ordered by attribute value starting at 1.
        /// </summary>
        private void init(string pid)
        {
            PlayerInfo = PlayerData.GetPlayerByPlayerId(pid);
            UIAttribute.sprite = AttributeSource[(int)(PlayerInfo.Attribute) - 1];
            PlayerInfo.AddCardImage(PlayerImageSize.Small, UIImage);
        }

        #region Static
        public static GameObject addObject(GameObject parent, string pid, bool status)
        {
            // A false status loads the normal prefab and a true status loads the selected one.
            string src = !status ? "Main/Prefab/MainInHeadNormal" : "Main/Prefab/MainInHeadSelect";
            GameObject PrefabItem = Resources.Load(src, typeof(GameObject)) as GameObject;
            // The new object is placed relative to the parent's child named "Button".
            GameObject obj = parent.ExAddChildAUnderThenB(PrefabItem, parent.transform.FindChild("Button").gameObject);
            obj.transform.GetComponent<MainInHead>().init(pid);
            return obj;
        }
        #endregion
    }
}
