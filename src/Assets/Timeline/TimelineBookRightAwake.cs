/*
 * Shows the awakened hero's large image and one break icon per star of the card. The first Data[1]
 * icons are drawn as awakened at level Data[1] / 2 + 1, and the rest as empty backgrounds.
 */
using UnityEngine;
using Common.Players;
using UnityEngine.UI;

namespace Assets.Timeline
{
    public class TimelineBookRightAwake : TimelineBookRightPageBase
    {
        public RawImage Hero;
        public Image[] ImgBreakIcon;

        public override void UpdateUI(TimelineEventItemInfo info)
        {
            int cardId = (int)info.Data[0];
            var player = new PlayerBase(cardId);
            player.AddCardImage(PlayerImageSize.Big, Hero);

            //隱藏
            int maxObjBreakCount = ImgBreakIcon.Length;

            foreach (var item in ImgBreakIcon)
            {
                item.gameObject.SetActive(false);
            }
            int petrifactionType = (int)info.Data[1];
            // For example, Data[1] of 3 gives step 2, so icons 0 to 2 use awake level 2.
            int step = petrifactionType / 2 + 1;
            for (int i = 0; i < player.Star; i++)
            {
                // Icons are indexed by star, so ImgBreakIcon needs at least as many entries as the
                // card has stars.
                ImgBreakIcon[i].gameObject.SetActive(true);
                if (i < petrifactionType)
                {
                    MainControl.Instance.SourceManager.BreakAwakeStoneIconSetting.AwakeSet(ImgBreakIcon[i], step);
                }
                else
                {
                    MainControl.Instance.SourceManager.BreakAwakeStoneIconSetting.BgSet(ImgBreakIcon[i]);
                }
            }
        }
    }
}
