/*
 * Shows a monster's countdown number in either the normal text or the skill text. SetData picks
 * the text through IsSkill and then sets the number through CdTimeNum. Each new number clamps
 * negatives to zero, replaces any running colour pulse and plays the change animation. At 3, 2 and
 * 1 it starts a looping colour pulse that gets faster as the count drops. At 0 it hides the text's
 * parent, and values above 3 get no pulse.
 */
namespace Battle.View {
	using DG.Tweening;
	using UnityEngine;
	using UnityEngine.UI;

	public class BVMonsterCDObj : MonoBehaviour {
		[HeavyDutyInspector.Comment("一般CD時間", HeavyDutyInspector.CommentType.Info)]
		public Text UINormalCd;
		[HeavyDutyInspector.Comment("技能CD時間", HeavyDutyInspector.CommentType.Info)]
		public Text UISkillCd;

		protected Animator Animator {
			get {
				if (_animator == null) {
					_animator = GetComponent<Animator>();
				}
				return _animator;
			}
		}
		private Animator _animator;
		private int _cdTimeNum;
		private bool _isSkill;
		private Text _nowCdText;
		private Tweener cdTween;

		public int CdTimeNum {
			get {
				return _cdTimeNum;
			}
			set {
				_cdTimeNum = value;
				if (_cdTimeNum < 0) {
					_cdTimeNum = 0;
				}
				SetCdTime(_cdTimeNum);
			}
		}

		public bool IsSkill {
			get {
				return _isSkill;
			}
			// Both parents are hidden first so that only the chosen one shows. This also shows
			// again a parent that an earlier zero had hidden.
			private set {
				_isSkill = value;
				UISkillCd.transform.parent.gameObject.SetActive(false);
				UINormalCd.transform.parent.gameObject.SetActive(false);
				_nowCdText = (!_isSkill) ? UINormalCd : UISkillCd;
				_nowCdText.transform.parent.gameObject.SetActive(true);
			}
		}

		private void Awake() {
			_nowCdText = UINormalCd;
		}

		public void SetData(bool isSkill, int num) {
			IsSkill = isSkill;
			CdTimeNum = num;
		}

		private void SetCdTime(int cdTime) {
			if (cdTween != null) {
				cdTween.Kill();
				cdTween = null;
				// The colour is reset because a killed yoyo tween stops at whatever colour it had
				// reached.
				_nowCdText.color = Color.white;
			}
			_nowCdText.text = cdTime.ToString();
			Animator.Play("change");
			switch (cdTime) {
				case 3:
					cdTween = _nowCdText.DOColor(ColorEx.GetColorFromRGB(77, 181, 202), 1f).SetLoops(-1, LoopType.Yoyo);
					break;
				case 2:
					cdTween = _nowCdText.DOColor(ColorEx.GetColorFromRGB(77, 181, 202), 0.6f).SetLoops(-1, LoopType.Yoyo);
					break;
				case 1:
					cdTween = _nowCdText.DOColor(ColorEx.GetColorFromRGB(77, 181, 202), 0.3f).SetLoops(-1, LoopType.Yoyo);
					break;
				case 0:
					_nowCdText.transform.parent.gameObject.SetActive(false);
					break;
			}
		}
	}
}
