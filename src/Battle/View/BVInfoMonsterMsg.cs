/*
 * Shows a monster's defensive traits and defensive skills as two separately paged lists. SetInfo
 * rebuilds both lists from the BDMonster data and opens each at its first page. The previous and
 * next handlers move one page through ShowAbilityInfo or ShowSkillInfo, which also set the page
 * counter and hide the arrow button at either end. Neither list is ever empty, because a
 * placeholder entry is added when the monster has none.
 */
using Battle.Data;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Battle.View
{
    public class BVInfoMonsterMsg : MonoBehaviour
    {
        [HeavyDutyInspector.Comment("普攻CD Icon位置", HeavyDutyInspector.CommentType.Info)]
        public GameObject IconCDPoint;

        [HeavyDutyInspector.Comment("防禦特性-描述", HeavyDutyInspector.CommentType.Info)]
        public Text UIAbilityDescribe;
        [HeavyDutyInspector.Comment("防禦特性-數量", HeavyDutyInspector.CommentType.Info)]
        public Text UIAbilityNum;
        [HeavyDutyInspector.Comment("防禦特性-上一頁按鈕", HeavyDutyInspector.CommentType.Info)]
        public GameObject UIAbilityPreviousBtn;
        [HeavyDutyInspector.Comment("防禦特性-下一頁按鈕", HeavyDutyInspector.CommentType.Info)]
        public GameObject UIAbilityNextBtn;
        [HeavyDutyInspector.Comment("防禦特性-介面", HeavyDutyInspector.CommentType.Info)]
        public GameObject DefAbilityPanel;

        [HeavyDutyInspector.Comment("防禦技能-名稱", HeavyDutyInspector.CommentType.Info)]
        public Text UISkillName;
        [HeavyDutyInspector.Comment("防禦技能-描述", HeavyDutyInspector.CommentType.Info)]
        public Text UISkillDescribe;
        [HeavyDutyInspector.Comment("防禦技能-數量", HeavyDutyInspector.CommentType.Info)]
        public Text UISkillNum;
        [HeavyDutyInspector.Comment("防禦特性-上一頁按鈕", HeavyDutyInspector.CommentType.Info)]
        public GameObject UISkillPreviousBtn;
        [HeavyDutyInspector.Comment("防禦特性-下一頁按鈕", HeavyDutyInspector.CommentType.Info)]
        public GameObject UISkillNextBtn;
        [HeavyDutyInspector.Comment("防禦特性-介面", HeavyDutyInspector.CommentType.Info)]
        public GameObject DefSkillPanel;

        /// <summary>
        /// Page indexes into _abilitys and _skills. They only change through the Show methods,
        /// which reject out-of-range values.
        /// </summary>
        private int _currentAbilityIndex;
        private int _currentSkillIndex;
        private List<AbilityData> _abilitys = new List<AbilityData>();
        private List<SkillData> _skills = new List<SkillData>();

        public void SetInfo(BDMonsterObj obj)
        {
            BDMonster mon = obj.BDMonster;

            _abilitys.Clear();
            // The getters are 1-based. Defence abilities come first, then open-skill descriptions,
            // so both share one page sequence; for example, 2 and 1 give three pages shown as
            // "1/3" to "3/3".
            for (int i = 1; i <= mon.MaxDefAbilityNum; i++)
            {
                _abilitys.Add(new AbilityData(mon.GetDefAbilityDescription(i)));
            }
            for (int i = 1; i <= mon.MaxOpenSkillNum; i++)
            {
                _abilitys.Add(new AbilityData(mon.GetOpenSkillDescription(i)));
            }
            // With nothing to list, a single "無" page is shown, so the counter reads "1/1" and
            // both arrows stay hidden.
            if (_abilitys.Count == 0)
            {
                _abilitys.Add(new AbilityData());
            }
            // Always resets to the first page, so earlier paging is lost.
            ShowAbilityInfo(0);

            _skills.Clear();
            for (int i = 1; i <= mon.MaxDefSkillNum; i++)
            {
                _skills.Add(new SkillData(mon.GetDefSkillName(i), mon.GetDefSkillDescription(i)));
            }
            if (_skills.Count == 0)
            {
                _skills.Add(new SkillData());
            }
            ShowSkillInfo(0);
            this.gameObject.SetActive(true);
        }

        private void ShowAbilityInfo(int index)
        {
            // An index past either end is ignored, so extra Previous or Next presses leave the
            // current page unchanged.
            if (index < 0 || index >= _abilitys.Count)
            {
                return;
            }
            _currentAbilityIndex = index;
            UIAbilityDescribe.text = _abilitys[_currentAbilityIndex].Describe;
            UIAbilityPreviousBtn.SetActive(_currentAbilityIndex != 0);
            // Next stays visible only while another page follows; at index 2 of 3 entries, 3 < 3
            // is false and it hides.
            UIAbilityNextBtn.SetActive(_currentAbilityIndex + 1 < _abilitys.Count);

            UIAbilityNum.text = string.Format("{0}/{1}", _currentAbilityIndex + 1, _abilitys.Count);
        }
        /// <summary>
        /// Skill pages work the same way, with a name shown alongside the description.
        /// </summary>
        private void ShowSkillInfo(int index)
        {
            if (index < 0 || index >= _skills.Count)
            {
                return;
            }
            _currentSkillIndex = index;
            UISkillName.text = _skills[_currentSkillIndex].Name;
            UISkillDescribe.text = _skills[_currentSkillIndex].Describe;
            UISkillPreviousBtn.SetActive(_currentSkillIndex != 0);
            UISkillNextBtn.SetActive(_currentSkillIndex + 1 < _skills.Count);

            UISkillNum.text = string.Format("{0}/{1}", _currentSkillIndex + 1, _skills.Count);
        }

        public void OnAbilityPrevious()
        {
            ShowAbilityInfo(_currentAbilityIndex - 1);
        }
        public void OnAbilityNext()
        {
            ShowAbilityInfo(_currentAbilityIndex + 1);
        }
        public void OnSkillPrevious()
        {
            ShowSkillInfo(_currentSkillIndex - 1);
        }
        public void OnSkillNext()
        {
            ShowSkillInfo(_currentSkillIndex + 1);
        }

        /// <summary>
        /// Holds one ability page's text; it cannot change after construction.
        /// </summary>
        private class AbilityData
        {
            public AbilityData()
            {
                this.Describe = "無";
            }
            public AbilityData(string describe)
            {
                this.Describe = describe;
            }
            public string Describe { get; private set; }
        }
        private class SkillData
        {
            /// <summary>
            /// The placeholder skill has an empty name and "無" as its description.
            /// </summary>
            public SkillData()
            {
                this.Name = string.Empty;
                this.Describe = "無";
            }
            public SkillData(string name, string describe)
            {
                this.Name = name;
                this.Describe = describe;
            }
            public string Name { get; private set; }
            public string Describe { get; private set; }
        }
    }
}
