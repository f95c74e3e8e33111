/*
 * Base for battle states that apply their changes to the shared battle data and then, if IsUpdate
 * is set, refresh all blocks and monsters and fire Update-timed passives. RunData runs only these
 * data steps. RunView runs the same steps interleaved with view coroutines, finishing the main
 * step's visuals before the post step begins. Subclasses must override UpdateData, and may
 * override UpdateView and EndUpdateView. The post step saves its map and monster results in fields
 * that the view path then hands to the map and monster managers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Battle.Data;
using Battle.View;
using UnityEngine;

namespace Battle
{
    public abstract class BDBaseState
    {
        /// <summary>
        /// State to move to after this one; Nil unless a subclass overrides it.
        /// </summary>
        public virtual Data.BattleStateType GoToNextState => BattleStateType.Nil;

        protected virtual TimingType Timing => TimingType.Nil;

        /// <summary>
        /// A subclass sets this to opt into the post step's full block and monster refresh.
        /// </summary>
        public bool IsUpdate { get; protected set; }

        /// <summary>
        /// Written only by RunPostProcess when IsUpdate is true, and read by RunPostProcessView
        /// only under that same condition.
        /// </summary>
        private MonsterUpdate _monsterUpdateData;

        private BlockUpdate _mapUpdateData;

        #region Data

        protected BattleDataV2 BData => BattleDataV2.Instance;

        public void RunData(Json param = null) {
            RunProcess(param);
            RunPostProcess();
        }

        /// <summary>
        /// UpdateData runs first so that passives readied by this state's changes resolve in the
        /// same step.
        /// </summary>
        protected void RunProcess(Json param) {
            UpdateData(param);
            BData.RunReadyPassive();
            DebugEx.Log(ToString());
        }

        protected void RunPostProcess() {
            // Update is the only timing added, so the block below runs exactly when IsUpdate is
            // true.
            List<TimingType> multiTru = new List<TimingType>();
            if (IsUpdate) {
                _mapUpdateData = BData.Map.UpdateAllBlock();
                _monsterUpdateData = BData.Monster.UpdateAllMonster();
                DebugEx.Log(LogUpdate());
                BData.BattleEvent.DispatchCallback(BattleEventType.RemoveFollowBuffer);
                multiTru.Add(TimingType.Update);
            }
            if (multiTru.Count > 0) {
                // Update-timed passives from the user, map and monsters are all queued before a
                // single RunReadyPassive resolves them.
                BData.User.UserObj.InsertReadyPassiveGroup(multiTru, null);
                BData.Map.InsertGlobalPassive(multiTru);
                BData.Monster.InsertGlobalPassive(multiTru);
                BData.RunReadyPassive();
            }
        }

        /// <summary>
        /// The base version throws, so every concrete state must override it.
        /// </summary>
        public virtual void UpdateData(Json param = null)
        {
            throw new NotSupportedException("UpdateData 必須被 override");
        }

        #region log

        /// <summary>
        /// Wraps text in a green rich-text color tag for log output.
        /// </summary>
        protected string TipSolor(string tip) {
            return string.Format("<color=#00FF00>{0}</color>", tip);
        }

        public override string ToString()
        {
            return "[尚未定義]";
        }

        public string LogUpdate() {
            return TipSolor("[更新]");
        }

        #endregion

        #endregion

        #region View
        
        protected BVController BController  => BVController.Instance;

        public IEnumerator RunView(Json param) {
            yield return CoroutineV2.Single(RunProcessView(param)).Start(null);
            yield return CoroutineV2.Single(RunPostProcessView()).Start(null);
        }

        /// <summary>
        /// This is not an iterator, so RunProcess runs as soon as it is called, and the returned
        /// serial coroutine only plays the visuals.
        /// </summary>
        protected IEnumerator RunProcessView(Json param) {
            List<IEnumerator> runList = new List<IEnumerator>();
            RunProcess(param);
            runList.Add(UpdateView());
            // ActionResults is checked after the data step, so this reflects results that step
            // produced.
            if (BData.ActionResults.Count > 0) {
                runList.Add(RunActionResults());
            }
            runList.Add(EndUpdateView());
            return CoroutineV2.Serial(runList);
        }

        /// <summary>
        /// RunPostProcess also runs at call time, which fills the update fields used just below.
        /// </summary>
        protected IEnumerator RunPostProcessView() {
            List<IEnumerator> runList = new List<IEnumerator>();
            RunPostProcess();
            if (IsUpdate) {
                runList.Add(BController.MapManager.UpdateMap(_mapUpdateData));
                runList.Add(BController.MonsterManager.UpdateAllMonster(_monsterUpdateData));
            }
            if (BData.ActionResults.Count > 0) {
                runList.Add(RunActionResults());
            }
            return CoroutineV2.Serial(runList);
        }

        /// <summary>
        /// Each action starts without being awaited, and the next starts 0.2 s later; three results
        /// take 0.6 s while their actions may still be running.
        /// </summary>
        protected IEnumerator RunActionResults() {
            foreach (var data in BData.ActionResults) {
                CoroutineV2.StartCoroutine(BController.RunAction(data));
                yield return new WaitForSeconds(0.2f);
            }
        }

        public virtual IEnumerator UpdateView() {
            yield break;
        }
        
        public virtual IEnumerator EndUpdateView() {
            yield break;
        }

        #endregion
        
        /// <summary>
        ///  更新
        /// </summary>
        public class BlockUpdate
        {
            /// <summary>
            /// Every collection starts empty and non-null.
            /// </summary>
            public BlockUpdate()
            {
                Sep = new Dictionary<int, bool>();
                Ch = new Dictionary<int, Json>();
                RemovePlayer = new List<int>();
                CallPlayer = new List<int>();
                Exchange = new Dictionary<int, int>();
            }

            public Dictionary<int, bool> Sep { get; set; }

            public Dictionary<int, Json> Ch { get; set; }

            public List<int> RemovePlayer { get; set; }

            public List<int> CallPlayer { get; set; }
            public Dictionary<int, int> Exchange { get; set; }
        }
        
        public class MonsterUpdate
        {
            /// <summary>
            /// Every collection starts empty and non-null.
            /// </summary>
            public MonsterUpdate() {
                MDead = new Dictionary<int, TreasureType>();
                BDead = new List<int>();
                MAddB = new Dictionary<int, BDBuildingObj>();
            }

            public Dictionary<int, TreasureType> MDead { get; set; }
            
            public List<int> BDead { get; set; }
            
            public Dictionary<int, BDBuildingObj> MAddB { get; set; }

            public int TargetOrderId { get; set; }
        }

    }

}
