/*
 * Shows a map floor's picture, name and text, taken from the BDMapFloorObj passed as the first
 * Show parameter, and hides itself when OnClear is called.
 */
using Battle.Data;
using Common.Settings;
using Engine.Datas;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Battle.View
{
    public class BVFloorInfoMsg : BVBaseMsg
    {
        [HeavyDutyInspector.Comment("地形圖", HeavyDutyInspector.CommentType.Info)]
        public RawImage UIImage;
        [HeavyDutyInspector.Comment("名稱", HeavyDutyInspector.CommentType.Info)]
        public Text UIName;
        [HeavyDutyInspector.Comment("內容", HeavyDutyInspector.CommentType.Info)]
        public Text UIMsg;

        public override IEnumerator Show(object[] param = null)
        {
            // A null param array, or a first element that is not a BDMapFloorObj, throws here
            // before anything is shown.
            BDMapFloorObj obj = (BDMapFloorObj)param[0];
            UIImage.ExSetTextureFromBundle(obj.Url, obj.Ver, StorageType.WeakSave);
            UIName.text = obj.Name;
            UIMsg.text = obj.Msg;

            this.gameObject.SetActive(true);
            yield break;
        }
        public void OnClear()
        {
            CoroutineV2.StartCoroutine(Hide());
        }
    }
}
