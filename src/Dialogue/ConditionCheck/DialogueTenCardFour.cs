/*
 * Draw-card condition that fires when a ten-pull yields a four-star card. IsTriggered reads
 * param[0] as the draw type and param[1] as the star count, both as boxed ints, and a null array
 * never triggers.
 */
using UnityEngine;
using Dialogue.ConditionCheck;

namespace Dialogue.ConditionCheck
{
    public class DialogueTenCardFour : DialogueBase
    {
        public DialogueTenCardFour()
        {
        }

        //抽卡十抽中4星卡
        public override DialogueTriggerType GetDialogueType()
        {
            return DialogueTriggerType.DrawCard;
        }

        public override DialogueConditionType GetDialogueConditionType()
        {
            return DialogueConditionType.DrawCard_Ten_4Star;
        }

        public override bool IsTriggered(object[] param = null)
        {
            if (param == null)
                return false;

            int type = (int)param[0];

            // Any draw type other than 1 counts as a ten-pull: {2, 4} triggers and {1, 4} does
            // not.
            if (type == 1)
                return false;

            int starCount = (int)param[1];
            return starCount == 4;
        }
    }
}
