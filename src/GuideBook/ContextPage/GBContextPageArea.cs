using UnityEngine;
using UnityEngine.UI;
using Common.Data;

namespace GuideBook.ContextPage
{
    /// <summary>
    /// Describe something in the page
    /// </summary>
    public class GBContextPageArea : MonoBehaviour
    {
        /// <summary>
        /// Children gameobject for control
        /// </summary>
        public GameObject[] ObjArea;
        /// <summary>
        /// Title from textdb
        /// </summary>
        public Text TxTitle;
        /// <summary>
        /// SubTitle from textdb
        /// </summary>
        public Text TxSubTitle;
        /// <summary>
        /// Context from textdb
        /// </summary>
        public Text TxContext;

        /// <summary>
        /// Change page for user
        /// </summary>
        /// <param name="pageNumber"></param>
        public void ChangePage(int pageNumber)
        {
            foreach (GameObject obj in ObjArea)
            {
                obj.SetActive(false);
            }

            // pageNumber is 1-based and must be within ObjArea, or the index throws.
            ObjArea[pageNumber-1].SetActive(true);
            // Each page uses three consecutive strings from 17546: title, subtitle, context. Page
            // 2 reads 17549, 17550 and 17551.
            int newIndex = 3 * (pageNumber-1);

            TxTitle.text = Common.Settings.PBSettingsV3.String[17546 + newIndex].Msg;
            TxSubTitle.text = Common.Settings.PBSettingsV3.String[17547 + newIndex].Msg;
            TxContext.text = Common.Settings.PBSettingsV3.String[17548 + newIndex].Msg;

        }
    }
}
