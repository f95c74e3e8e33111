/*
 * Shows a health bar for a monster or a building, with an attribute icon, a matching bar style and
 * a head decoration. One SetData overload uses the monster's own hp and adds a boss head only for
 * bosses. The other takes hp from the building and always adds a building head. The object stays
 * hidden from Awake until SetData is called. After that, AddHp changes hp within the range 0 to
 * MaxHp and refills the bar.
 */
namespace Battle.View {
	using Common.Resource;
	using Data;
	using DG.Tweening;
	using System;
	using System.Collections;
	using UnityEngine;
	using UnityEngine.UI;

	public class BVMonsterHpObj : MonoBehaviour {
		[HeavyDutyInspector.Comment("屬性Icon", HeavyDutyInspector.CommentType.Info)]
		public Image Icon;
		[HeavyDutyInspector.Comment("血條", HeavyDutyInspector.CommentType.Info)]
		public Image HpBar;
		[HeavyDutyInspector.Comment("建築頭位置", HeavyDutyInspector.CommentType.Info)]
		public GameObject BuildingPoint;
		[HeavyDutyInspector.Comment("Boss頭位置", HeavyDutyInspector.CommentType.Info)]
		public GameObject BossHeadPoint;

		public int Hp {
			get;
			private set;
		}

		public int MaxHp {
			get;
			private set;
		}

		private GameObject _headObj;

		private void Awake() {
			gameObject.SetActive(false);
		}

		public void SetData(BDMonsterObj obj) {
			Hp = obj.Hp;
			MaxHp = obj.MaxHp;
			UpdateHp();
			SetAttribute(obj.Attribute);
			gameObject.SetActive(true);
			CoroutineV2.Single(CreateBossHead(obj.BDMonster.IsBoss)).Start();
		}

		public void SetData(BDMonsterObj obj, BDBuildingObj buildObj) {
			Hp = buildObj.Hp;
			MaxHp = buildObj.MaxHp;
			UpdateHp();
			// The attribute still comes from the monster even when the hp comes from the building.
			SetAttribute(obj.Attribute);
			gameObject.SetActive(true);
			CoroutineV2.Single(CreateBuildingHead()).Start();
		}

		private void SetAttribute(PlayerAttribute attribute) {
			BVController.Instance.Source.AttributeIconSetting.Set(Icon, attribute, false);
			BVController.Instance.Source.AttributeHpBarSetting.Set(HpBar, attribute, false);
		}

		public void AddHp(int num) {
			Hp += num;
			if (Hp < 0) {
				Hp = 0;
			}
			else if (Hp > MaxHp) {
				Hp = MaxHp;
			}
			UpdateHp();
		}

		private void UpdateHp() {
			var amount = (float)Hp / (float)MaxHp;
			// Any hp above zero shows at least 3% fill so the bar stays visible. For example, 1 of
			// 100 gives 0.01, which is raised to 0.03, while 0 stays empty.
			if (amount > 0f && amount < 0.03f) {
				amount = 0.03f;
			}
			HpBar.fillAmount = amount;
		}

		private void DestroyHead() {
			if (_headObj != null) {
				Destroy(_headObj);
				_headObj = null;
			}
		}

		private IEnumerator CreateBossHead(bool isBoss) {
			// The previous head is removed first, so calling SetData again leaves only one head.
			DestroyHead();
			if (isBoss) {
				var prefab = Resources.Load("Battle/Obj/BossHeadObj", typeof(GameObject)) as GameObject;
				_headObj = BossHeadPoint.ExAddChild(prefab);
				// After half a second the head's animator is removed, so the head stays as its
				// intro animation left it.
				yield return new WaitForSeconds(0.5f);
				Destroy(_headObj.GetComponent<Animator>());
			}
		}

		private IEnumerator CreateBuildingHead() {
			DestroyHead();
			var prefab = Resources.Load("Battle/Obj/BuildingHeadObj", typeof(GameObject)) as GameObject;
			_headObj = BuildingPoint.ExAddChild(prefab);
			yield return new WaitForSeconds(0.5f);
			Destroy(_headObj.GetComponent<Animator>());
		}
	}
}
