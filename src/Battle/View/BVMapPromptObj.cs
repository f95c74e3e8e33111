/*
 * Shows a placement prompt with one of two sprites depending on whether placing is allowed, and
 * counts show calls so the image is disabled only after as many hides as shows.
 */
using UnityEngine;
using System;
using HeavyDutyInspector;
using UnityEngine.UI;

namespace Battle.View
{
    public class BVMapPromptObj : MonoBehaviour
    {
        [Comment("拼圖放置提示", CommentType.Info)]
        public Image UISelectPrompt;

        [Comment("可放置圖示", CommentType.Info)]
        public Sprite LawfulPromptSource;

        [Comment("不可放置圖示", CommentType.Info)]
        public Sprite NoLawfulPromptSource;

        public int Index { get; set; }

        private int _promptCount;

        public void ShowSelectPrompt(bool isLawful)
        {
            if (isLawful)
            {
                UISelectPrompt.ExSetSprite(LawfulPromptSource);
            }
            else
            {
                UISelectPrompt.ExSetSprite(NoLawfulPromptSource);
            }
            _promptCount++;
        }

        public void HideSelectPrompt()
        {
            // Two shows then one hide leave a count of 1 and the image stays; the second hide
            // reaches 0 and disables it.
            _promptCount--;
            if (_promptCount <= 0)
            {
                UISelectPrompt.enabled = false;
            }
        }
    }
}
