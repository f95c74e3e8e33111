/*
 * Shows a boss taunt for two seconds: plays a sound, sets the monster's portrait from param[0] and
 * the first two lines of the text in param[1], then destroys itself.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Battle.Data;
using HeavyDutyInspector;

namespace Battle.View
{
    public class BVBossTalkMsg : BVBaseMsg
    {
        [Comment("BOSS人像")]
        public RawImage Image;

        [Comment("嗆聲內容")]
        public Text[] UIText;

        public override IEnumerator Show(object[] param = null)
        {
            Common.Audio.PBAudio.Play(AudioID.BossTalk);

            BDMonsterObj monster = (BDMonsterObj)param[0];
            string[] str = ((string)param[1]).Split('\n');

            PlayerImageMethod.AddImage(Image, monster.BDMonster.KindRefId, PlayerImageSize.Big, monster.BDModel.Kind);
            // Text with under two lines leaves both labels unchanged; lines after the second are
            // dropped.
            if (str.Length >= 2)
            {
                UIText[0].text = str[0];
                UIText[1].text = str[1];
            }

            gameObject.SetActive(true);

            yield return new WaitForSeconds(2f);

            Destroy(gameObject);
        }
    }
}
