/*
 * Drives the map view of one player unit. Create adds the shared player prefab under a parent, and
 * SetData builds a doll model at the DollPoint inside Content. The coroutines then play the move,
 * add, remove, character and buff visuals. Most animations turn on the Content animator only while
 * they run and turn it off afterwards. OnShiftObjFinish resets the local position of Content so
 * that a stopped move leaves no offset. Awake reads the canvas group of Content, so Content must
 * exist when the object wakes.
 */
namespace Battle.View {
	using DG.Tweening;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;

	public class BVMapPlayerObj : BVBaseMapObj {
		[HeavyDutyInspector.Comment("Buff狀態物件", HeavyDutyInspector.CommentType.Info)]
		public BVBuffStateObj BuffStateObj;

		public Vector3 EffectSize2D {
			get {
				return Vector3.one;
			}
		}

		public Vector3 EffectTrailSize3D {
			get {
				return new Vector3(0.5f, 0.5f, 0.5f);
			}
		}

		public Data.BDMapPlayerObj PlayerObj {
			get;
			private set;
		}

		protected GameObject Content {
			get {
				if (_content == null) {
					_content = transform.FindChild("Content").gameObject;
				}
				return _content;
			}
		}
		private GameObject _content;

		public Animator ObjAnimator {
			get {
				if (_objAnimator == null) {
					_objAnimator = Content.GetComponent<Animator>();
				}
				return _objAnimator;
			}
		}
		private Animator _objAnimator;
		/// <summary>
		/// This is created in SetData. The attack, hurt, buff and ready methods all use it, so
		/// SetData must run before any of them.
		/// </summary>
		private PlayerDollContainer _dollContainer;
		/// <summary>
		/// Holds the current predict effect so that only one exists per unit. RemovePredictChFire
		/// destroys it and clears this field.
		/// </summary>
		private GameObject _predictChFire;

		public CanvasGroup UICanvasGroup {
			get;
			private set;
		}

		private void Awake() {
			UICanvasGroup = Content.GetComponent<CanvasGroup>();
		}

		public void SetData(Data.BDMapPlayerObj playerObj) {
			PlayerObj = playerObj;
			_dollContainer = PlayerDollContainer.Create(Content.transform.FindChild("DollPoint").gameObject,
				playerObj.BDPlayerObj.BDModel.TableId, playerObj.BDPlayerObj.BDModel.Kind, UguiFxName.None, PlayerDollAction.Stop);
		}

		public IEnumerator ShowLightBall() {
			// The effect's lifetime and its tween to the team point use the same time, so the ball
			// reaches the point as it ends. For example, 1 s with a rate of 0.5 gives 0.5 s.
			var time = BattleParam.LightBallTime * BattleParam.PlayTimeRate;
			return BController.EffectManager.AddDefaultEffect(BattleEffectType.Other, "EffectOther_Gas", time, it => {
				it.transform.position = transform.position;
				it.transform.DOMove(BController.PlayManager.PlayerTeamPoint.transform.position, time);
			});
		}

		/// <summary>
		/// Up plays the forward move and Down plays the back-off. Any other direction leaves the
		/// animator off, so nothing moves.
		/// </summary>
		public override void OnShiftObj(Data.DirectionType direction) {
			ObjAnimator.enabled = true;
			switch (direction) {
				case Data.DirectionType.Up:
					ObjAnimator.Play("Move_Forward");
					break;
				case Data.DirectionType.Down:
					ObjAnimator.Play("Move_Backoff");
					break;
				default:
					ObjAnimator.enabled = false;
					break;
			}
		}

		public override void OnShiftObjFinish() {
			ObjAnimator.enabled = false;
			Content.transform.localPosition = Vector3.zero;
		}

		public override IEnumerator AddAnim() {
			gameObject.SetActive(true);
			// The object is activated first because Unity cannot start a coroutine on an inactive
			// game object.
			yield return StartCoroutine(_addAnim());
		}

		private IEnumerator _addAnim() {
			ObjAnimator.enabled = true;
			ObjAnimator.Play("AddIn");
			yield return new WaitForSeconds(0.5f);
			ObjAnimator.enabled = false;
		}

		public IEnumerator PlayAttack() {
			_dollContainer.SetAction(PlayerDollAction.Attack);
			yield break;
		}

		public IEnumerator PlayHurt() {
			_dollContainer.SetAction(PlayerDollAction.Hit);
			yield break;
		}

		public IEnumerator PlayCh() {
			Common.Audio.PBAudio.PlayDelay(AudioID.PlayCh);
			// The info panel entry at this object's Index supplies the character icon and is the
			// parent for the name popup.
			var infoObj = BController.MapManager.InfoPanel.GetMapObj(Index);
			var infoAnimator = infoObj.UIChIcon.GetComponent<Animator>();
			ObjAnimator.enabled = true;
			ObjAnimator.Play("ZoomIn1.5");
			infoAnimator.enabled = true;
			infoAnimator.Play("ZoomIn");
			// The effect and the name popup are started without being awaited. The wait below uses
			// the same ChTime, so both animators are turned off as the effect ends.
			CoroutineV2.Parallel(
				BVEffectManager.CreateDefault(gameObject, BattleEffectType.Other, "EffectOther_Ch", BattleParam.ChTime),
				BVChNameObj.Create(infoObj.gameObject, PlayerObj.BDPlayerObj)
			).Start();
			yield return new WaitForSeconds(BattleParam.ChTime);
			ObjAnimator.enabled = false;
			infoAnimator.enabled = false;
		}

		public override IEnumerator RemoveAnim() {
			ObjAnimator.enabled = true;
			ObjAnimator.Play("Remove");
			yield return new WaitForSeconds(0.3f);
			ObjAnimator.enabled = false;
		}

		public IEnumerator PlayAddBuffer(Data.BDBaseBuffer buffer) {
			return BController.EffectManager.AddBuffer(buffer.EffectKind, transform.position, Vector3.one);
		}

		public IEnumerator UpdateBufferLevel() {
			if (BuffStateObj != null) {
				BuffStateObj.NowStateV2 = PlayerObj.BDPlayerObj.GetBufferLevel();
			}
			// Daze comes before Poison, so a unit with both shows the dizzy effect. With neither,
			// the effect is cleared.
			if (PlayerObj.BDPlayerObj.Buffer.GetBuffers(BufferType.Daze) != null) {
				_dollContainer.SetFxName(UguiFxName.Dizzy);
			}
			else if (PlayerObj.BDPlayerObj.Buffer.GetBuffers(BufferType.Poison) != null) {
				_dollContainer.SetFxName(UguiFxName.Poison);
			}
			else {
				_dollContainer.SetFxName(UguiFxName.None);
			}
			yield break;
		}

		/// <summary>
		/// A ready unit is zoomed and lifted 15 units. Clearing resets the Content scale because
		/// turning off the animator keeps whatever scale the zoom had reached.
		/// </summary>
		public void SetReadyAction(bool haveAction) {
			if (haveAction) {
				ObjAnimator.enabled = true;
				ObjAnimator.Play("ZoomIn");
				transform.localPosition = new Vector3(0, 15);
				_dollContainer.SetAction(PlayerDollAction.Wait);
			}
			else {
				ObjAnimator.enabled = false;
				Content.transform.localScale = Vector3.one;
				transform.localPosition = Vector3.zero;
				_dollContainer.SetAction(PlayerDollAction.Stop);
			}
		}

		public void AddPredictChFire() {
			// The callback receives the created effect. Any previous predict effect is removed
			// first, so each unit keeps a single one.
			CoroutineV2.Single(BVEffectManager.CreateDefault(gameObject, BattleEffectType.Other, "EffectOther_PredictCh", 0f, it => {
				RemovePredictChFire();
				_predictChFire = it;
			})).Start();
		}

		public void RemovePredictChFire() {
			if (_predictChFire != null) {
				GameObject.Destroy(_predictChFire);
				_predictChFire = null;
			}
		}

		/// <summary>
		/// Returns null for null data. Otherwise the new child is placed at the parent's origin.
		/// </summary>
		public static BVMapPlayerObj Create(GameObject parent, Data.BDMapPlayerObj data) {
			if (data != null) {
				var obj = parent.ExAddChild(BVController.Instance.ShapeManager.PlayerSource).GetComponent<BVMapPlayerObj>();
				obj.SetData(data);
				obj.transform.localPosition = Vector3.zero;
				return obj;
			}
			return null;
		}
	}
}
