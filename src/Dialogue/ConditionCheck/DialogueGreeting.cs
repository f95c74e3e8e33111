/*
 * Greeting dialogue for entering the main castle under MainMap_Gretting: IsTriggered always
 * returns true, and ShowDialogueID picks the dialogue shown from a randomly chosen player.
 */
using static Common.Data.PBDatas;
using UnityEngine;
using UnityEngine.UI;


namespace Dialogue.ConditionCheck
{
    public class DialogueGreeting: DialogueBase
    {
        public DialogueGreeting()
        {
            
        }
        public override DialogueTriggerType GetDialogueType()
        {
            return DialogueTriggerType.EnterMainCastle;
        }
        public override DialogueConditionType GetDialogueConditionType()
        {
            return DialogueConditionType.MainMap_Gretting;
        }
        
        public override bool IsTriggered(object[] param = null)
        {
            return true;
        }
        
        //随机显示一个玩家的id
        public override int ShowDialogueID()
        {
            // The random value is used directly as an index into AllPIDs, so it must fall within
            // that array.
            int strid = RandomEx.GetInt(0, PlayerData.AllPIDs.Length);
            var player =PlayerData.GetPlayerByPlayerId(PlayerData.AllPIDs[strid]);

            // The id returned is the chosen player's CardId, not the player id.
            return player.CardId;
        }

    }
}
