/*
 * Shows a battle building's picture. SetData stores the building data, loads its big image into
 * the raw image and hides the object. Show then plays a sound, activates the object and waits for
 * the show-up effect. Remove plays the fade-out and destroys the object.
 */
namespace Battle.View {
	using Common.Audio;
	using System;
	using System.Collections;
	using UnityEngine;
	using UnityEngine.UI;

	public class BVBuildingObj : MonoBehaviour {
		[HeavyDutyInspector.Comment("建築圖片", HeavyDutyInspector.CommentType.Info)]
		public RawImage UIBuildingImg;

		/// <summary>
		/// This is looked up once and then cached, so a child named Content must exist before the
		/// first use.
		/// </summary>
		protected GameObject Content {
			get {
				if (_content == null) {
					_content = transform.FindChild("Content").gameObject;
				}
				return _content;
			}
		}
		private GameObject _content;

		protected Animator Animator {
			get {
				if (_animator == null) {
					_animator = Content.GetComponent<Animator>();
				}
				return _animator;
			}
		}
		private Animator _animator;

		public Data.BDBuildingObj BuildingObj {
			get;
			private set;
		}

		public void SetData(Data.BDBuildingObj obj) {
			BuildingObj = obj;
			PlayerImageMethod.AddImage(UIBuildingImg, BuildingObj.Id, PlayerImageSize.Big, PlayerKind.BUILDING);
			gameObject.SetActive(false);
		}

		public IEnumerator Show() {
			PBAudio.Play(AudioID.AddBuilding);
			gameObject.SetActive(true);
			yield return CoroutineV2.Single(BVEffectManager.CreateDefault(gameObject, BattleEffectType.Other, "EffectOther_BuildingShowUp", 1f)).Start();
		}

		public IEnumerator Remove() {
			PBAudio.Play(AudioID.RemoveBuilding);
			Animator.Play("BuildingFadeOut");
			// Waits half a second after starting the fade-out so the object stays visible for that
			// time before it is destroyed.
			yield return new WaitForSeconds(0.5f);
			Destroy(gameObject);
		}
	}
}
