/*
 * Break-count badge component. Its SetAwake method switches the stone image between the break
 * sprite and an awake-level sprite, both taken from MainControl's source manager.
 */
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

namespace SourceIcon
{
    public class SourceIconBreak : MonoBehaviour
    {
        [Comment("突破數", CommentType.Info)]
        public Text UINum;

        [Comment("突破數", CommentType.Info)]
        public Image stoneImg;

        public void SetAwake(int awakeNum = 0)
        {
            Image image = gameObject.GetComponent<Image>();
            // The check is on this object's own Image, not on stoneImg; if that Image is missing,
            // the stone is left unchanged.
            if (image == null)
            {
                return;
            }
            bool status = awakeNum > 0;
            if (status)
            {
                MainControl.Instance.SourceManager.BreakAwakeStoneIconSetting.AwakeSet(stoneImg, awakeNum);
            }
            else
            {
                MainControl.Instance.SourceManager.BreakAwakeStoneIconSetting.BreakSet(stoneImg);
            }
        }
    }
}
