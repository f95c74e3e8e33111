/*
 * Resource dialogue checked on entering the main castle; it fires when dialogues are configured
 * and the map UI data's resource flag is set.
 */
using Assets.Common.Scripts.Datas.UIData;
using Common.Data;
using Common;
using Common.Settings;
using System;

namespace Dialogue.ConditionCheck
{
    public class DialogueCastleResource : DialogueBase
    {
        public DialogueCastleResource()
            : base()
        {
        }

        public override DialogueTriggerType GetDialogueType()
        {
            return DialogueTriggerType.EnterMainCastle;
        }

        public override DialogueConditionType GetDialogueConditionType()
        {
            return DialogueConditionType.Castle_Resource;
        }

        public override bool IsTriggered(object[] param = null)
        {
            if (!base.IsTriggered())
            {
                return false;
            }

            var mapUIData = (MapUIData)PBDatas.UIDatas.UI(SID.MapController);
            // The "g" entry is unboxed as an int and converted, so any nonzero value counts as
            // true: 0 gives false, 3 gives true.
            return Convert.ToBoolean((int)mapUIData.ResData["g"]);
        }
    }
}
