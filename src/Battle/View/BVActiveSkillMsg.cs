/*
 * Shows a hero's main-skill banner for a fixed time: it plays a sound, puts the hero's main-skill
 * name into both labels and the hero's large portrait into every image slot, reveals the banner,
 * waits 1.2 seconds and destroys it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Battle.Data;
using HeavyDutyInspector;

namespace Battle.View
{
    public class BVActiveSkillMsg : BVBaseMsg
    {
        [Comment("角色圖位置")]
        public RawImage[] ImagePoint;

        [Comment("主動技名稱1")]
        public Text UISkillName1;

        [Comment("主動技名稱2")]
        public Text UISkillName2;

        public override IEnumerator Show(object[] param = null)
        {
            Common.Audio.PBAudio.Play(AudioID.OpenMainSkill);

            // Kept hidden while the labels and portraits are filled in.
            gameObject.SetActive(false);

            BDHero hero = (BDHero)param[0];
            UISkillName1.text = hero.MainSkillName;
            UISkillName2.text = hero.MainSkillName;

            for (int i=0; i<ImagePoint.Length; i++)
            {
                PlayerImageMethod.AddImage(ImagePoint[i], hero.TableId, PlayerImageSize.Big, hero.Kind);
            }

            gameObject.SetActive(true);

            yield return new WaitForSeconds(1.2f);

            Destroy(gameObject);
        }
    }
}
