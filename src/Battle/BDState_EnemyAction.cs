/*
 * Lets one enemy act per pass. UpdateData picks the next monster able to act and applies its
 * actives' results to the data model at once. UpdateView then focuses that monster, plays the
 * recorded results in series and unfocuses it. While a monster is found the next state is this
 * state again, so enemies act one after another until none is left and the flow moves to
 * EnemyActionEnd.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Common.Audio;
using Battle.View;

namespace Battle
{
	public class BDState_EnemyAction:BDBaseState {
		#region Fields

		protected int _orderId;

		protected bool _isFindMonster;

		protected List< List <Data.BDBaseActionResult> > _actionResults = new List< List <Data.BDBaseActionResult> >();

		#endregion

		#region Constructors

		public BDState_EnemyAction() {

		}

		#endregion

		#region Properties

		public override Battle.Data.BattleStateType GoToNextState {
			get {
				if (_isFindMonster)
					return Battle.Data.BattleStateType.EnemyAction;
				return Battle.Data.BattleStateType.EnemyActionEnd;
			}
		}

		#endregion

		#region Virtual Methods

		protected virtual IEnumerator RunActions() {
			return BController.RunActiveActionSerial (_actionResults);
		}

		#endregion

		#region Implement BDBaseState

		/// <summary>
		/// Every active's results are gathered before any of them is applied with Run, and the
		/// order id is kept so UpdateView can focus the same monster.
		/// </summary>
		public override void UpdateData(Json param = null) {
            _actionResults.Clear();

			var monster = BData.Monster.GetCanActionMonster();
			if( monster != null ){
				_orderId = monster.BDModel.OrderId;
				foreach( Data.BDActive active in monster.GetActives() )
					_actionResults.Add(active.RunAction());
				foreach (var i in _actionResults)
					foreach( Data.BDBaseActionResult j in i )
						j.Run();

				_isFindMonster = true;
				IsUpdate = true;
			}else{
				_isFindMonster = false;
				IsUpdate = false;
			}
		}
		public override string ToString() {
			if( _isFindMonster )
				return string.Format(TipSolor("[敵方行動]"));
			return string.Format(TipSolor("[敵方行動]") + "無人行動");
		}

		public override IEnumerator UpdateView() {
			if (_isFindMonster)
				return CoroutineV2.Single( BController.MonsterManager.PlayFocus( _orderId ) )
					.Then( RunActions() )
						.Then( BController.MonsterManager.StopFocus( _orderId ) );
			return new EmptyRoutine();
		}

		#endregion
	}
}
