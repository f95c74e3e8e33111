/*
 * Drives the combo panel during a battle. Show resets it to green text, an empty count and "+0%".
 * PlayCombo, PlayComboText and PlayLineCombo then update it as hits land, and Hide tears
 * everything down. Lines drawn by PlayLineCombo are cloned from the Line template under
 * LineContent and kept in _lineList until ClearAllLine destroys them, which Hide always calls.
 * _nowComboText holds whichever ComboText object is shown, so a new one or a line combo can switch
 * the previous one off. Waits and tweens here are scaled by BattleParam.PlayTimeRate.
 */
using Common.Audio;
using Common.Settings;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace Battle.View
{
    public class BVComboMsg : BVBaseMsg
    {
        [HeavyDutyInspector.Comment("Combo數", HeavyDutyInspector.CommentType.Info)]
        public Text Combo;
        [HeavyDutyInspector.Comment("攻擊上升趴數", HeavyDutyInspector.CommentType.Info)]
        public Text UpPercent;
        [HeavyDutyInspector.Comment("傷害文字", HeavyDutyInspector.CommentType.Info)]
        public Text UIDamageTxt;
        [HeavyDutyInspector.Comment("Combo數對應文字", HeavyDutyInspector.CommentType.Info)]
        public GameObject[] ComboText;
        [HeavyDutyInspector.Comment("線內容", HeavyDutyInspector.CommentType.Info)]
        public GameObject LineContent;
        [HeavyDutyInspector.Comment("線的資源", HeavyDutyInspector.CommentType.Info)]
        public GameObject Line;
        [HeavyDutyInspector.Comment("Combo特效", HeavyDutyInspector.CommentType.Info)]
        public Animator ComboAnimator;
        [HeavyDutyInspector.Comment("連線數", HeavyDutyInspector.CommentType.Info)]
        public Text UILink1, UILink2, UILink3;
        [HeavyDutyInspector.Comment("連線文字內容", HeavyDutyInspector.CommentType.Info)]
        public GameObject LinkContent;
        private Animator _linkAnimator;
        /// <summary>
        /// Looked up once on first use with GetComponentInChildren, which also checks LinkContent
        /// itself, and cached afterwards.
        /// </summary>
        public Animator LinkAnimator
        {
            get
            {
                if (_linkAnimator == null)
                {
                    _linkAnimator = LinkContent.transform.GetComponentInChildren<Animator>();
                }
                return _linkAnimator;
            }
        }

        /// <summary>
        /// The ComboText entry currently turned on, or null; Hide, PlayComboText and PlayLineCombo
        /// switch it off before anything replaces it.
        /// </summary>
        GameObject _nowComboText;
        List<GameObject> _lineList = new List<GameObject>();

        public override IEnumerator Show(object[] param = null)
        {
            SetDamageColor(false);
            Combo.text = string.Empty;
            UpPercent.text = "+0%";
            this.gameObject.SetActive(true);

            ComboAnimator.Play("Combo_In");

            yield break;
        }
        public override IEnumerator Hide(object[] param = null)
        {
            if (_nowComboText != null)
            {
                _nowComboText.SetActive(false);
                _nowComboText = null;
            }
            if (LinkContent.activeSelf)
            {
                LinkContent.SetActive(false);
            }
            ClearAllLine();
            this.gameObject.SetActive(false);

            yield break;
        }
        /// <summary>
        /// 播放combo數值
        /// </summary>
        public IEnumerator PlayCombo(int combo, int percent)
        {
            Combo.text = combo.ToString();
            ComboAnimator.Play("Hit_Scale");

            ShowPercent(percent);
            yield break;
        }
        /// <summary>
        /// 播放combo動畫與強化
        /// </summary>
        public IEnumerator PlayComboText(int combo)
        {
            PBAudio.Play(AudioID.Hits);
            LinkContent.SetActive(false);
            // The combo count indexes the settings table directly. A ComboTextId outside
            // ComboText, such as -1, shows no text and waits only 0.2 s instead of 0.4 s, both
            // multiplied by PlayTimeRate.
            int textId = PBSettingsV3.BattleValue.Combo[combo].ComboTextId;
            if (textId >= 0 && textId < ComboText.Length)
            {
                if (_nowComboText != null)
                {
                    _nowComboText.SetActive(false);
                }
                _nowComboText = ComboText[textId];
                _nowComboText.SetActive(true);
                yield return new WaitForSeconds(0.4f * BattleParam.PlayTimeRate);
            }
            else
            {
                yield return new WaitForSeconds(0.2f * BattleParam.PlayTimeRate);
            }
        }
        /// <summary>
        /// head-foot為線的方向
        /// </summary>
        public IEnumerator PlayLineCombo(int lineCount, Vector3 head, Vector3 foot, int percent)
        {
            // Z is dropped so the angle and length below are measured in the UI plane only.
            // Example: head (200,0) and foot (0,0) give center (100,10), angle 0, and a final line
            // width of 200 + 100 = 300 at height 45.
            head = new Vector3(head.x, head.y, 0);
            foot = new Vector3(foot.x, foot.y, 0);
            //計算中心點(稍微上移)
            Vector3 center = (head + foot) / 2 + new Vector3(0, 10, 0);
            //計算向量與x軸夾角
            float angle = Vector3.Angle(head - foot, new Vector3(1, 0, 0));
            GameObject line = LineContent.ExAddChild(Line);
            line.SetActive(true);
            line.transform.localPosition = center;
            // Vector3.Angle returns an unsigned angle of 0 to 180 degrees, which is used directly
            // as the z rotation.
            line.transform.localEulerAngles = new Vector3(0, 0, angle);
            _lineList.Add(line);
            UILink1.text = lineCount.ToString();
            UILink2.text = lineCount.ToString();
            UILink3.text = lineCount.ToString();

            if (_nowComboText != null)
            {
                _nowComboText.SetActive(false);
            }
            // The first line combo only activates LinkContent; each later one while it is still
            // shown replays "Link_Plus" instead.
            if (LinkContent.activeSelf == false)
            {
                LinkContent.SetActive(true);
            }
            else
            {
                LinkAnimator.Play("Link_Plus");
            }
            // Yellow marks a line combo bonus; Show sets it back to green.
            SetDamageColor(true);
            // The coroutine ends only when the new line's width tween finishes, which lasts
            // ComboLineTime times PlayTimeRate.
            ShowPercent(percent);

            //將線呈現出來
            yield return line.GetComponent<RectTransform>()
                .DOSizeDelta(new Vector2(Vector3.Distance(head, foot) + 100, 45), BattleParam.ComboLineTime * BattleParam.PlayTimeRate)
                .ExWaitForCompletion();
        }
        private void ShowPercent(int percent)
        {
            PBAudio.Play(AudioID.NumberRun);
            UpPercent.text = "+" + percent + "%";
        }
        /// <summary>
        /// 調整傷害和百分比字體樣式
        /// </summary>
        private void SetDamageColor(bool flag)
        {
            UpPercent.color = (!flag) ? Color.green : Color.yellow;
            UIDamageTxt.color = (!flag) ? Color.green : Color.yellow;
        }
        /// <summary>
        /// 取得第一個線圖檔，給ShowText上色用 搶先手道具
        /// </summary>
        public GameObject TryGetLine()
        {
            // Returns the oldest line still alive, or null before any line combo or after
            // ClearAllLine.
            if (_lineList.Count > 0)
            {
                return _lineList[0];
            }
            return null;
        }
        /// <summary>
        /// 需要在某些時間將上面產生的線隱藏
        /// </summary>
        public void ClearAllLine()
        {
            // Destroys each cloned line, then empties the list so TryGetLine and later calls do
            // not reach destroyed objects.
            foreach (var each in _lineList)
            {
                Destroy(each);
            }
            _lineList.Clear();
        }
    }
}
