/*
 * Draw-card condition that fires when a single pull yields a five-star card. IsTriggered reads
 * param[0] as the draw type and param[1] as the star count, both as boxed ints, and a null array
 * never triggers.
 */
using UnityEngine;
using Dialogue.ConditionCheck;

namespace Dialogue.ConditionCheck
{
    public class DialogueSingleCardFive : DialogueBase
    {
        public DialogueSingleCardFive()
        {
        }

        //抽卡單抽中5星卡
        public override DialogueTriggerType GetDialogueType()
        {
            return DialogueTriggerType.DrawCard;
        }

        public override DialogueConditionType GetDialogueConditionType()
        {
            return DialogueConditionType.DrawCard_Single_5Star;
        }

        //用來判斷抽卡類型排除十抽
        public override bool IsTriggered(object[] param = null)
        {
            if (param == null)
                return false;

            int type = (int)param[0];

            // Any draw type other than 2 counts as a single pull: {1, 5} triggers and {2, 5} does
            // not.
            if (type == 2)
                return false;

            int starCount = (int)param[1];
            return starCount == 5;
        }
    }
}
