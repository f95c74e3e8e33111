/*
 * Fills a stat box with HP, attack and defence for four kinds of battle data, then resizes and
 * positions the box for that kind. Heroes in battle and monsters sit at y 380, while armies and
 * plain BDHero data sit at 210. Only monsters get the taller 152 box, the 72 background and a
 * visible HP object. Each overload writes the same set of fields, so nothing carries over from the
 * previous call.
 */
using Battle.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Battle.View
{
    public class BVInfoAbilityMsg : MonoBehaviour
    {
        [HeavyDutyInspector.Comment("血量", HeavyDutyInspector.CommentType.Info)]
        public Text UIHp;
        [HeavyDutyInspector.Comment("血量條", HeavyDutyInspector.CommentType.Info)]
        public RectTransform UIHpBar;
        [HeavyDutyInspector.Comment("攻擊力", HeavyDutyInspector.CommentType.Info)]
        public Text UIAtk;
        [HeavyDutyInspector.Comment("防禦力", HeavyDutyInspector.CommentType.Info)]
        public Text UIDef;
        [HeavyDutyInspector.Comment("背景(因為有縮放無法直接控制)", HeavyDutyInspector.CommentType.Info)]
        public RectTransform BGRect;
        [HeavyDutyInspector.Comment("血量物件", HeavyDutyInspector.CommentType.Info)]
        public GameObject HpObj;

        public void SetInfo(BDHeroObj hero)
        {
            UIHp.text = string.Format("{0}/{1}", hero.Hp, hero.MaxHp);
            // The bar scales a full width of 542 by the HP ratio. For example, 30 of 120 HP gives
            // 542 × 0.25 = 135.5 wide, at height 31.
            UIHpBar.sizeDelta = new Vector2(542f * ((float)hero.Hp / (float)hero.MaxHp), 31);
            UIAtk.text = hero.GetAbility(PlayerAbility.Atk).ToString();
            UIDef.text = hero.GetAbility(PlayerAbility.Def).ToString();
            // Needs a RectTransform on this object, since the as cast yields null otherwise.
            RectTransform self = transform as RectTransform;
            self.localPosition = new Vector3(0, 380);
            self.sizeDelta = new Vector2(700, 90);
            BGRect.sizeDelta = new Vector2(334, 44);
            HpObj.SetActive(false);
            this.gameObject.SetActive(true);
        }
        public void SetInfo(BDArmyObj army)
        {
            UIHp.text = string.Format("{0}/{1}", army.Hp, army.MaxHp);
            UIHpBar.sizeDelta = new Vector2(542f * ((float)army.Hp / (float)army.MaxHp), 31);
            UIAtk.text = army.GetAbility(PlayerAbility.Atk).ToString();
            UIDef.text = army.GetAbility(PlayerAbility.Def).ToString();
            RectTransform self = transform as RectTransform;
            self.localPosition = new Vector3(0, 210);
            self.sizeDelta = new Vector2(700, 90);
            BGRect.sizeDelta = new Vector2(334, 44);
            HpObj.SetActive(false);
            this.gameObject.SetActive(true);
        }
        public void SetInfo(BDMonsterObj monster)
        {
            UIHp.text = string.Format("{0}/{1}", monster.Hp, monster.MaxHp);
            UIHpBar.sizeDelta = new Vector2(542f * ((float)monster.Hp / (float)monster.MaxHp), 31);
            UIAtk.text = monster.GetAbility(PlayerAbility.Atk).ToString();
            UIDef.text = monster.GetAbility(PlayerAbility.Def).ToString();
            RectTransform self = transform as RectTransform;
            self.localPosition = new Vector3(0, 380);
            self.sizeDelta = new Vector2(700, 152);
            BGRect.sizeDelta = new Vector2(334, 72);
            HpObj.SetActive(true);
            this.gameObject.SetActive(true);
        }
        public void SetInfo(BDHero hero)
        {
            // This overload reads no HP, so the text shows "-/-" and the bar is drawn at full
            // width.
            UIHp.text = "-/-";
            UIHpBar.sizeDelta = new Vector2(542, 31);
            UIAtk.text = hero.GetAbility(PlayerAbility.Atk).ToString();
            UIDef.text = hero.GetAbility(PlayerAbility.Def).ToString();
            RectTransform self = transform as RectTransform;
            self.localPosition = new Vector3(0, 210);
            self.sizeDelta = new Vector2(700, 90);
            BGRect.sizeDelta = new Vector2(334, 44);
            HpObj.SetActive(false);
            this.gameObject.SetActive(true);
        }
    }
}
