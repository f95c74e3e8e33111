/*
 * Fires a hero's main skill. UpdateData checks that the hero is on the map with enough gas,
 * empties the gas, runs the skill from the settings table against the chosen targets and counts
 * the use. UpdateView clears the gas display, shows the skill message and plays the results in
 * series.
 */
using System.Collections;
using System.Collections.Generic;

using Battle.Data;
using Battle.View;
namespace Battle
{
	public class BDState_MainSkill:BDBaseState {
		#region Fields

		protected int _orderId;

		protected List< List <BDBaseActionResult> > _actionResults = new List< List <BDBaseActionResult> >();

		#endregion

		#region Constructors

		public BDState_MainSkill() {
		}

		#endregion

		#region Properties

		public override Battle.Data.BattleStateType GoToNextState {
			get {
                return Battle.Data.BattleStateType.WaitingForPlayer;
			}
		}

		#endregion

		#region Implement BDBaseState

		/// <summary>
		/// param holds the hero order id at 0 and, at 1, a list of target type and id pairs, each
		/// turned into an action object. When either check fails the method returns with
		/// _actionResults already cleared, so UpdateView shows nothing and IsUpdate and the use
		/// counter stay untouched.
		/// </summary>
		public override void UpdateData(Json param = null) {
			_actionResults.Clear();
			_orderId = (int)param [0];
			List<IBDActionObj> actionObjs = new List<IBDActionObj>();
			foreach(var i in param[1]) {
				actionObjs.Add(BData.ToBDActionObj((BattleTargetType)(int)i.Value[0], (int)i.Value[1]));
			}
			var hero = BData.Teams.GetHero (_orderId);
			var block = BData.Map.GetBlockByHeroOID (_orderId);
			if (block == null) {
				DebugEx.LogError ("英雄不在場上還想發主動技!!");
				return;
			}
			if (!hero.IsEnoughGas) {
				DebugEx.LogError ("氣不夠還想發主動技!!");
				return;
			}
			hero.Gas = 0;
			_actionResults = BDActive.RunMainSkill (block, 
				Common.Settings.PBSettingsV3.Skill.AtkS [hero.MainSkillId].GetStructs(), actionObjs);

			IsUpdate = true;

            BData.Record.UseMainSkill += 1;
        }

		public override string ToString() {
			return string.Format (TipSolor ("[發動主動技]") + "\n\n");
		}

		public override IEnumerator UpdateView() {
            
            if (_actionResults.Count > 0)
            {
                BController.PlayManager.PlayerTeams[_orderId].ClearGas();
                yield return CoroutineV2.Single(BController.BattleMsgManager.ShowMsg(
                    BattleMsgType.ActiveSkillMsg,
                    BData.Teams.GetHero(_orderId))).Start();

                yield return CoroutineV2.Single(BController.RunActiveActionSerial(_actionResults)).Start();
            }
        }

		#endregion
	}
}
