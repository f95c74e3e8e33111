/*
 * Fills a hero's detail panel with two sections, one keyed on ChGrid and one on MaxGas, and places
 * it at one of two heights. Each section falls back to "-" for its icon, name and description when
 * its value is zero or less.
 */
using Battle.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Battle.View
{
    public class BVInfoHeroMsg : MonoBehaviour
    {
        [HeavyDutyInspector.Comment("CH Icon位置", HeavyDutyInspector.CommentType.Info)]
        public GameObject IconChPoint;
        [HeavyDutyInspector.Comment("CH名稱", HeavyDutyInspector.CommentType.Info)]
        public Text UIChName;
        [HeavyDutyInspector.Comment("CH描述", HeavyDutyInspector.CommentType.Info)]
        public Text UIChDescribe;
        [HeavyDutyInspector.Comment("氣 Icon位置", HeavyDutyInspector.CommentType.Info)]
        public GameObject IconGasPoint;
        [HeavyDutyInspector.Comment("主動技名稱", HeavyDutyInspector.CommentType.Info)]
        public Text UIMSName;
        [HeavyDutyInspector.Comment("主動技描述", HeavyDutyInspector.CommentType.Info)]
        public Text UIMSDescribe;

        public void SetInfo(BDHero hero, bool isBig)
        {
            // The icon gets the grid count as text, for example "3"; a ChGrid of 0 takes the "-"
            // branch.
            if (hero.ChGrid > 0)
            {
                MainControl.Instance.SourceManager.SetIconCh(IconChPoint, hero.ChGrid.ToString());
                UIChName.text = hero.ChName;
                UIChDescribe.text = hero.ChDescription;
            }
            else
            {
                MainControl.Instance.SourceManager.SetIconCh(IconChPoint, "-");
                UIChName.text = "-";
                UIChDescribe.text = "-";
            }
            // Same rule as above: a positive MaxGas shows its number on the gas icon, with the
            // main skill's name and description.
            if (hero.MaxGas > 0)
            {
                MainControl.Instance.SourceManager.SetIconGas(IconGasPoint, hero.MaxGas.ToString());
                UIMSName.text = hero.MainSkillName;
                UIMSDescribe.text = hero.MainSkillDescription;
            }
            else
            {
                MainControl.Instance.SourceManager.SetIconGas(IconGasPoint, "-");
                UIMSName.text = "-";
                UIMSDescribe.text = "-";
            }
            // isBig puts the panel at y 200, otherwise at y 40.
            transform.localPosition = isBig ? new Vector3(0, 200) : new Vector3(0, 40);
            this.gameObject.SetActive(true);
        }
    }
}
