/*
 * Fills one buff row. The icon comes from the battle view's buff icon setting, and the text is the
 * buff description, wrapped in a settings format string when the buff is not active.
 */
using Battle.Data;
using Common.Settings;
using UnityEngine;
using UnityEngine.UI;

namespace Battle.View
{
    public class BVBufferList : MonoBehaviour
    {
        [HeavyDutyInspector.Comment("Icon", HeavyDutyInspector.CommentType.Info)]
        public Image UIIcon;
        [HeavyDutyInspector.Comment("描述", HeavyDutyInspector.CommentType.Info)]
        public Text UIDescribe;

        public void SetData(BDBaseBuffer buffer, bool isActive)
        {
            BVController.Instance.Source.BufIconSetting.Set(UIIcon, buffer.IconId, false);
            UIDescribe.text = isActive ? buffer.Describe : string.Format(PBSettingsV3.String[5010].Msg, buffer.Describe);
        }
    }
}
