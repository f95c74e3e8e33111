/*
 * Supplies the default dialogue rule. Each subclass names its trigger type and condition type. The
 * base uses the condition type as a row key in the dialogue settings table, both to decide whether
 * the dialogue can fire and to pick which dialogue ID to show. Subclasses usually run this table
 * check first, then add their own game-state test.
 */
using Common.Settings;

namespace Dialogue.ConditionCheck
{
    public abstract class DialogueBase
    {
        protected DialogueBase()
        {
        }

        public virtual DialogueTriggerType GetDialogueType()
        {
            return DialogueTriggerType.None;
        }

        public virtual DialogueConditionType GetDialogueConditionType()
        {
            return DialogueConditionType.None;
        }

        /// <summary>
        /// Fires only when the settings row exists and holds a non-null, non-empty dialogue list;
        /// param is not read here.
        /// </summary>
        public virtual bool IsTriggered(object[] param = null)
        {
            var conditionType = (int)GetDialogueConditionType();
            if (PBSettingsV3.Dialogue.DialogueSet.ContainsRow(conditionType) &&
                PBSettingsV3.Dialogue.DialogueSet[conditionType].Dialogues != null &&
                PBSettingsV3.Dialogue.DialogueSet[conditionType].Dialogues.Count > 0)
            {
                return true;
            }
            return false;
        }

        public virtual int ShowDialogueID()
        {
            var conditionType = (int)GetDialogueConditionType();
            if (!PBSettingsV3.Dialogue.DialogueSet.ContainsRow(conditionType))
            {
                return 0;
            }

            var dialogues = PBSettingsV3.Dialogue.DialogueSet[conditionType].Dialogues;
            dialogues.IsArray = true;
            var rand = RandomEx.GetInt(0, dialogues.Count);
            return (int)dialogues[rand];
        }

        public virtual bool IsFinished()
        {
            return true;
        }

        public virtual System.Action GetActionGoCallback
        {
            get { return null; }
        }
    }
}
