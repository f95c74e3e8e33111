/*
 * Right page holding the play-story button, which is enabled or greyed out depending on whether
 * the event has a story to play. For MEET the story exists when Data[1] is positive. For BREAK,
 * the first BattleSet entry of the jigsaw must yield dialogue data with a nonzero story count. Any
 * other event type enables the button.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Audio;
using Common.Settings;

namespace Assets.Timeline
{
    public class TimelineBookRightSotry : TimelineBookRightPageBase
    {
        public ButtonEx2 BtnPlay;

        public Material ImageDiableMeterial;
        public Material TextDiableMeterial;

        public override void UpdateUI(TimelineEventItemInfo info)
        {
            //是否開啟劇情
            bool isEnable_ = false;

            //如果是角色
            if(info.Type == TimelineEventType.MEET)
            {
                isEnable_ = info.Data[1] > 0;
                BtnPlay.interactable = isEnable_;
            }
            //如果是大拼圖
            else if (info.Type == TimelineEventType.BREAK)
            {
                // Uses the same lookup as GoShowStory's MAIN_LINE branch in TimelineBook, so the
                // button state matches what playback would find.
                int subJigsawId = PBSettingsV3.FootholdBattle.List[info.Data[0]].BattleSet[0];
                var storyData = StoryManager.GetSubFootholdDialogueData(subJigsawId);
                isEnable_ = storyData != null && storyData.TotalStoryCount != 0;
            }
            else
            {
                isEnable_ = true;
            }

            // The materials and shadows are set before interactable for every event type.
            BtnEnable(isEnable_);
            BtnPlay.interactable = isEnable_;
        }

        /// <summary>
        /// DIABLED
        /// </summary>
        /// <param name="enable"></param>
        public void BtnEnable(bool enable)
        {
            // Disabling gives text and images separate grey materials and turns off shadows. Only
            // active children are affected, because GetComponentsInChildren skips inactive ones by
            // default.
            if (!enable)
            {
                //關閉image與text特效
                foreach (var graphic in GetComponentsInChildren<Graphic>())
                {
                    if (graphic is Text)
                    {
                        Text txt = (Text)graphic;
                        txt.material = TextDiableMeterial;
                    }
                    else
                    {
                        graphic.material = ImageDiableMeterial;
                    }
                }

                foreach (var shadow in GetComponentsInChildren<Shadow>())
                {
                    shadow.enabled = false;
                }
            }
            else
            {
                //還原image與text特效
                foreach (var graphic in GetComponentsInChildren<Graphic>())
                {
                    if (graphic is Text)
                    {
                        Text txt = (Text)graphic;
                        // A null material returns the Graphic to its default material, which
                        // undoes the grey look.
                        txt.material = null;
                    }
                    else
                    {
                        graphic.material = null;
                    }
                }

                foreach (var shadow in GetComponentsInChildren<Shadow>())
                {
                    shadow.enabled = true;
                }
            }
        }
    }
}
