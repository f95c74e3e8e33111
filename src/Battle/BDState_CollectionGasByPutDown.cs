/*
 * Battle flow states that each change shared battle data in UpdateData, then play a matching
 * coroutine on BController in UpdateView. A private field carries each data result to its view
 * step. The view therefore animates changes that BData already holds, so UpdateData must run
 * before UpdateView and, where the text reads a field, before ToString. GoToNextState names the
 * next state and chains them: gas collection to SelfActionStart to SelfAction, SelfActionEnd to
 * EnemyActionStart to EnemyAction, EnemyActionEnd and Continue to RoundEnd, EnemyDead to StepEnd
 * or BattleWin, and GiveUp to BattleLose.
 */
using System.Collections;
using System.Collections.Generic;
using Battle.Data;

namespace Battle
{
    /// <summary>
    /// 使用自動消除集氣。
    /// </summary>
    public class BDState_CollectionGasByPutDown : BDBaseState
    {
        /// <summary>
        /// Holds the int-to-int dictionary returned by BData.Map.AddGasForAll. UpdateData replaces
        /// it and UpdateView passes it unchanged to PlayManager.AddGasForAll, so the animation
        /// matches the gas already added in data.
        /// </summary>
        private Dictionary<int, int> _orderToGas = new Dictionary<int, int>();

        public BDState_CollectionGasByPutDown()
        {
        }

        /// <summary>
        /// 要前往的下一個狀態。
        /// </summary>
        public override BattleStateType GoToNextState
        {
            // Put-down collection leads to the same SelfActionStart state as dump collection does.
            get { return BattleStateType.SelfActionStart; }
        }

        /// <summary>
        /// 更新資料。
        /// </summary>
        /// <param name="param">資料。</param>
        public override void UpdateData(Json param = null)
        {
            // Gas is computed by GetGasByArray and applied to the data at once. The returned
            // dictionary replaces the field instead of merging with it, so only the latest
            // collection is animated.
            _orderToGas = BData.Map.AddGasForAll(BData.Map.GetGasByArray());
        }

        /// <summary>
        /// 顯示對話內容。
        /// </summary>
        /// <returns>對話內容。</returns>
        public override string ToString()
        {
            return TipSolor("[放下拼圖集氣]");
        }

        /// <summary>
        /// 更新表現。
        /// </summary>
        /// <returns>IEnumerator。</returns>
        public override IEnumerator UpdateView()
        {
            // 特效。
            yield return CoroutineV2.Single(BController.MapManager.GasLightBall()).Start(null);

            // 有人集氣。
            yield return CoroutineV2.Single(BController.PlayManager.AddGasForAll(_orderToGas)).Start(null);
        }
    }

    /// <summary>
    /// 發動丟棄技集氣。
    /// </summary>
    public class BDState_EnterDumpSkill : BDBaseState
    {
        /// <summary>
        /// Skill results, one inner list per group, handed whole to RunActiveActionSerial.
        /// UpdateData empties the list before refilling it.
        /// </summary>
        protected List<List<Data.BDBaseActionResult>> _actionResults = new List<List<Data.BDBaseActionResult>>();

        public BDState_EnterDumpSkill()
        {
        }

        /// <summary>
        /// 要前往的下一個狀態。
        /// </summary>
        public override BattleStateType GoToNextState
        {
            get { return BattleStateType.CollectionGasByDump; }
        }

        /// <summary>
        /// 更新資料。
        /// </summary>
        /// <param name="param">資料。</param>
        public override void UpdateData(Json param = null)
        {
            // Clearing first means that if the later parsing or skill run throws, the list stays
            // empty and UpdateView plays nothing instead of replaying older results.
            _actionResults.Clear();

            // Targets are gathered in the order that param enumerates them and passed as one list
            // to the skill.
            var targetList = new List<Data.IBDActionObj>();

            // param must be supplied here; its default of null is not handled. Keys are ignored,
            // and each value is read by index as a pair of target type and id.
            foreach (KeyValuePair<string, Json> v in param)
            {
                // Each Json element is cast to int first, then element 0 becomes the enum. For
                // example, a value of [1, 5] gives (BattleTargetType)1 with id 5.
                var actionTarget = BData.ToBDActionObj((BattleTargetType) (int) v.Value[0], (int) v.Value[1]);
                targetList.Add(actionTarget);
            }

            var bDUserObj = BData.User.UserObj;
            // The skill's structs come from the AtkS settings table, indexed by the current user's
            // DumpSkillId, and run against the collected targets.
            _actionResults = Data.BDActive.RunMainSkill(bDUserObj, Common.Settings.PBSettingsV3.Skill.AtkS[bDUserObj.User.DumpSkillId].GetStructs(), targetList);
            // EnterDumpSkill is the only state in this file that sets IsUpdate.
            IsUpdate = true;
        }

        /// <summary>
        /// 顯示對話內容。
        /// </summary>
        /// <returns>對話內容。</returns>
        public override string ToString()
        {
            return TipSolor("[發動丟棄主動技]");
        }

        /// <summary>
        /// 更新表現。
        /// </summary>
        /// <returns>IEnumerator。</returns>
        public override IEnumerator UpdateView()
        {
            // 更新技能。
            if (_actionResults.Count > 0)
            {
                // This step is skipped when the skill produced no results, so an empty run shows
                // no skill animation.
                yield return CoroutineV2.Single(BController.RunActiveActionSerial(_actionResults)).Start(null);
            }
        }
    }

    /// <summary>
    /// 取消丟棄技集氣。
    /// </summary>
    public class BDState_CancelDumpSkill : BDBaseState
    {
        public BDState_CancelDumpSkill()
        {
        }

        /// <summary>
        /// 要前往的下一個狀態。
        /// </summary>
        public override BattleStateType GoToNextState
        {
            // Cancelling leads to the same CollectionGasByDump state as entering the skill, with
            // no data change. Dump gas is therefore collected whether or not the skill fires.
            get { return BattleStateType.CollectionGasByDump; }
        }

        /// <summary>
        /// 更新資料。
        /// </summary>
        /// <param name="param">資料。</param>
        public override void UpdateData(Json param = null)
        {
        }

        /// <summary>
        /// 顯示對話內容。
        /// </summary>
        /// <returns>對話內容。</returns>
        public override string ToString()
        {
            return TipSolor("[取消丟棄主動技]");
        }
    }

    /// <summary>
    /// 使用丟棄集氣。
    /// </summary>
    public class BDState_CollectionGasByDump : BDBaseState
    {
        /// <summary>
        /// Same role as the put-down state's field: the AddGasForAll result kept for the view.
        /// </summary>
        private Dictionary<int, int> _orderToGas = new Dictionary<int, int>();

        public BDState_CollectionGasByDump()
        {
        }

        /// <summary>
        /// 要前往的下一個狀態。
        /// </summary>
        public override BattleStateType GoToNextState
        {
            get { return BattleStateType.SelfActionStart; }
        }

        /// <summary>
        /// 更新資料。
        /// </summary>
        /// <param name="param">資料。</param>
        public override void UpdateData(Json param = null)
        {
            // Dump gas comes from GetGasByDump instead of GetGasByArray, then is applied in the
            // same way.
            _orderToGas = BData.Map.AddGasForAll(BData.Map.GetGasByDump());
        }

        /// <summary>
        /// 顯示對話內容。
        /// </summary>
        /// <returns>對話內容。</returns>
        public override string ToString()
        {
            return TipSolor("[移除拼圖集氣]");
        }

        /// <summary>
        /// 更新表現。
        /// </summary>
        /// <returns>IEnumerator。</returns>
        public override IEnumerator UpdateView()
        {
            // Unlike put-down collection, no light-ball effect plays before the gas animation.
            yield return CoroutineV2.Single(BController.PlayManager.AddGasForAll(_orderToGas)).Start(null);
        }
    }

    /// <summary>
    /// 自己的回合開始。
    /// </summary>
    public class BDState_SelfActionStart : BDBaseState
    {
        public BDState_SelfActionStart()
        {
        }

        /// <summary>
        /// 要前往的下一個狀態。
        /// </summary>
        public override BattleStateType GoToNextState
        {
            get { return BattleStateType.SelfAction; }
        }

        /// <summary>
        /// 更新資料。
        /// </summary>
        /// <param name="param">資料。</param>
        public override void UpdateData(Json param = null)
        {
        }

        /// <summary>
        /// 顯示對話內容。
        /// </summary>
        /// <returns>對話內容。</returns>
        public override string ToString()
        {
            return TipSolor("[我方行動開始]");
        }
    }

    /// <summary>
    /// 自己的回合結束。
    /// </summary>
    public class BDState_SelfActionEnd : BDBaseState
    {
        /// <summary>
        /// Map poison result from UpdatePoison, kept for MapManager.UpdatePoison in the view.
        /// </summary>
        private Dictionary<int, int> _poison = new Dictionary<int, int>();

        public BDState_SelfActionEnd()
        {
        }

        /// <summary>
        /// 要前往的下一個狀態。
        /// </summary>
        public override BattleStateType GoToNextState
        {
            get { return BattleStateType.EnemyActionStart; }
        }

        /// <summary>
        /// 更新資料。
        /// </summary>
        /// <param name="param">資料。</param>
        public override void UpdateData(Json param = null)
        {
            // 更新Buffer的回合數。
            BData.BattleEvent.DispatchCallback(BattleEventType.BufferUpdateLifeTime);

            // 扣子回合的回合數。
            BData.SubRoundCount -= 1;

            // The order is buffer lifetime first, then the sub-round decrement, then map poison.
            // If both this state and EnemyActionEnd run, SubRoundCount drops by two, for example
            // from 6 to 4.
            _poison = BData.Map.UpdatePoison();
        }

        /// <summary>
        /// 顯示對話內容。
        /// </summary>
        /// <returns>對話內容。</returns>
        public override string ToString()
        {
            return TipSolor("[我方行動結束]");
        }

        /// <summary>
        /// 更新表現。
        /// </summary>
        /// <returns>IEnumerator。</returns>
        public override IEnumerator UpdateView()
        {
            // The enumerator is returned directly instead of being wrapped in CoroutineV2, so the
            // caller of UpdateView drives it.
            return BController.MapManager.UpdatePoison(_poison);
        }
    }

    /// <summary>
    /// 敵方的回合開始。
    /// </summary>
    public class BDState_EnemyActionStart : BDBaseState
    {
        /// <summary>
        /// Created in UpdateData and read by both ToString and UpdateView, so those calls need
        /// UpdateData to run first.
        /// </summary>
        private BTrackUpdateMonsterCD _trackUpdateMonsterCD;

        public BDState_EnemyActionStart()
        {
        }

        /// <summary>
        /// 要前往的下一個狀態。
        /// </summary>
        public override BattleStateType GoToNextState
        {
            get { return BattleStateType.EnemyAction; }
        }

        /// <summary>
        /// 更新資料。
        /// </summary>
        /// <param name="param">資料。</param>
        public override void UpdateData(Json param = null)
        {
            // A new tracker is built on each enemy turn start, so the text and the view reflect
            // only this turn's instance.
            _trackUpdateMonsterCD = new BTrackUpdateMonsterCD();
        }

        /// <summary>
        /// 顯示對話內容。
        /// </summary>
        /// <returns>對話內容。</returns>
        public override string ToString()
        {
            // The tracker's text sits on its own line, after the tip and followed by a newline.
            return string.Format(TipSolor("[敵方行動開始]") + "\n{0}\n", _trackUpdateMonsterCD.ToString());
        }

        /// <summary>
        /// 更新表現。
        /// </summary>
        /// <returns>IEnumerator。</returns>
        public override IEnumerator UpdateView()
        {
            return _trackUpdateMonsterCD.Show();
        }
    }

    /// <summary>
    /// 敵方的回合結束。
    /// </summary>
    public class BDState_EnemyActionEnd : BDBaseState
    {
        /// <summary>
        /// Unlike SelfActionEnd, this field holds monster poison, not map poison.
        /// </summary>
        private Dictionary<int, int> _poison = new Dictionary<int, int>();

        public BDState_EnemyActionEnd()
        {
        }

        /// <summary>
        /// 要前往的下一個狀態。
        /// </summary>
        public override BattleStateType GoToNextState
        {
            // The enemy turn end closes the round, as Continue does.
            get { return BattleStateType.RoundEnd; }
        }

        /// <summary>
        /// 更新資料。
        /// </summary>
        /// <param name="param">資料。</param>
        public override void UpdateData(Json param = null)
        {
            // 更新Buffer的回合數。
            BData.BattleEvent.DispatchCallback(BattleEventType.BufferUpdateLifeTime);

            // 扣子回合的回合數。
            BData.SubRoundCount -= 1;

            // 怪物中毒。
            _poison = BData.Monster.UpdatePoison();
        }

        /// <summary>
        /// 顯示對話內容。
        /// </summary>
        /// <returns>對話內容。</returns>
        public override string ToString()
        {
            return TipSolor("[敵方行動結束]");
        }

        /// <summary>
        /// 更新表現。
        /// </summary>
        /// <returns>IEnumerator。</returns>
        public override IEnumerator UpdateView()
        {
            // 怪物中毒。
            return BController.MonsterManager.UpdatePoison(_poison);
        }
    }

    /// <summary>
    /// 敵方全滅。
    /// </summary>
    public class BDState_EnemyDead : BDBaseState
    {
        public BDState_EnemyDead()
        {
        }

        /// <summary>
        /// 要前往的下一個狀態。
        /// </summary>
        public override BattleStateType GoToNextState
        {
            // The next state is decided each time the property is read, from the current
            // BData.Steps. A further step gives StepEnd; otherwise the battle is won.
            get
            {
                // 是否還有下一關？
                if (BData.Steps.IsHaveNextStep)
                {
                    // 關卡結束。
                    return BattleStateType.StepEnd;
                }
                else
                {
                    return BattleStateType.BattleWin;
                }
            }
        }

        /// <summary>
        /// 更新資料。
        /// </summary>
        /// <param name="param">資料。</param>
        public override void UpdateData(Json param = null)
        {
        }

        /// <summary>
        /// 顯示對話內容。
        /// </summary>
        /// <returns>對話內容。</returns>
        public override string ToString()
        {
            // The placeholder is filled with an empty string, so the text is the tip followed by
            // two newlines.
            return string.Format(TipSolor("[敵方全滅]") + "\n{0}\n", string.Empty);
        }
    }

    /// <summary>
    /// 戰鬥勝利。
    /// </summary>
    public class BDState_BattleWin : BDBaseState
    {
        /// <summary>
        /// Reached from EnemyDead when no step remains. GoToNextState is not overridden here.
        /// </summary>
        public BDState_BattleWin()
        {
        }

        /// <summary>
        /// 更新資料。
        /// </summary>
        /// <param name="param">資料。</param>
        public override void UpdateData(Json param = null)
        {
            // 設定結果為勝利。
            BData.ResultType = BattleResultType.Win;
        }

        /// <summary>
        /// 顯示對話內容。
        /// </summary>
        /// <returns>對話內容。</returns>
        public override string ToString()
        {
            return string.Format(TipSolor("[戰鬥勝利]") + "\n{0}\n", string.Empty);
        }

        /// <summary>
        /// 更新表現。
        /// </summary>
        /// <returns>IEnumerator。</returns>
        public override IEnumerator UpdateView()
        {
            // Win and lose both call OnBattleResult, and only BData.ResultType, set in UpdateData,
            // tells them apart. UpdateData must therefore run before this call.
            return BController.OnBattleResult();
        }
    }

    /// <summary>
    /// 戰鬥失敗。
    /// </summary>
    public class BDState_BattleLose : BDBaseState
    {
        /// <summary>
        /// Reached from GiveUp. Like BattleWin, it keeps the base GoToNextState.
        /// </summary>
        public BDState_BattleLose()
        {
        }

        /// <summary>
        /// 更新資料。
        /// </summary>
        /// <param name="param">資料。</param>
        public override void UpdateData(Json param = null)
        {
            // 設定結果為失敗。
            BData.ResultType = BattleResultType.Lose;
        }

        /// <summary>
        /// 顯示對話內容。
        /// </summary>
        /// <returns>對話內容。</returns>
        public override string ToString()
        {
            return string.Format(TipSolor("[戰鬥失敗]") + "\n{0}\n", string.Empty);
        }

        /// <summary>
        /// 更新表現。
        /// </summary>
        /// <returns>IEnumerator。</returns>
        public override IEnumerator UpdateView()
        {
            return BController.OnBattleResult();
        }
    }

    /// <summary>
    /// 指定目標怪物。
    /// </summary>
    public class BDState_SelectTarget : BDBaseState
    {
        /// <summary>
        /// Built from the param given to UpdateData, then read by ToString and UpdateView.
        /// </summary>
        private BTrackMonsterTarget _trackMonsterTarget;

        public BDState_SelectTarget()
        {
        }

        /// <summary>
        /// 要前往的下一個狀態。
        /// </summary>
        public override BattleStateType GoToNextState
        {
            // Nil is returned instead of a follow-up state.
            get { return BattleStateType.Nil; }
        }

        /// <summary>
        /// 更新資料。
        /// </summary>
        /// <param name="param">資料。</param>
        public override void UpdateData(Json param = null)
        {
            // param must hold an int; its default of null is not handled here.
            _trackMonsterTarget = new BTrackMonsterTarget((int) param);
        }

        /// <summary>
        /// 顯示對話內容。
        /// </summary>
        /// <returns>對話內容。</returns>
        public override string ToString()
        {
            return string.Format(TipSolor("[選擇目標怪物]") + "\n{0}\n", _trackMonsterTarget.ToString());
        }

        /// <summary>
        /// 更新表現。
        /// </summary>
        /// <returns>IEnumerator。</returns>
        public override IEnumerator UpdateView()
        {
            return _trackMonsterTarget.Show();
        }
    }

    /// <summary>
    /// 接關
    /// </summary>
    public class BDState_Continue : BDBaseState
    {
        public BDState_Continue()
        {
        }

        /// <summary>
        /// 要前往的下一個狀態。
        /// </summary>
        public override BattleStateType GoToNextState
        {
            get { return BattleStateType.RoundEnd; }
        }

        /// <summary>
        /// 更新資料。
        /// </summary>
        /// <param name="param">資料。</param>
        public override void UpdateData(Json param = null)
        {
            // Each continue adds one to the record's count and restores the user to full HP before
            // the revive animation.
            ++BData.Record.NowContinueCount;
            BData.User.UserObj.Hp = BData.User.UserObj.MaxHp;
        }

        /// <summary>
        /// 顯示對話內容。
        /// </summary>
        /// <returns>對話內容。</returns>
        public override string ToString()
        {
            return TipSolor("[接關]");
        }

        /// <summary>
        /// 更新表現。
        /// </summary>
        /// <returns>IEnumerator。</returns>
        public override IEnumerator UpdateView()
        {
            // 復活。
            BController.PlayBattleMusic();
            // UpdateView contains no yield, so PlayBattleMusic runs as soon as UpdateView is
            // called, before the revive enumerator is stepped.
            return BController.PlayManager.UserObj.Revive();
        }
    }

    /// <summary>
    /// 放棄挑戰。
    /// </summary>
    public class BDState_GiveUp : BDBaseState
    {
        public BDState_GiveUp()
        {
        }

        /// <summary>
        /// 要前往的下一個狀態。
        /// </summary>
        public override BattleStateType GoToNextState
        {
            // Giving up changes no data itself; BattleLose sets ResultType when it runs.
            get { return BattleStateType.BattleLose; }
        }

        /// <summary>
        /// 更新資料。
        /// </summary>
        /// <param name="param">資料。</param>
        public override void UpdateData(Json param = null)
        {
        }

        /// <summary>
        /// 顯示對話內容。
        /// </summary>
        /// <returns>對話內容。</returns>
        public override string ToString()
        {
            return TipSolor("[放棄]");
        }
    }
}
