/*
 * Holds the whole state of one battle and drives it as a state machine. The constructor reads the
 * battle Json, builds one manager per area and one reusable state object per BattleStateType, then
 * runs the team and step opening actions. Run switches to a state and lets it compute its result.
 * It then follows user death, monster clearance or the state's own next state recursively, until
 * the chain ends or a result is set. Verify rebuilds a battle from the same Json and replays the
 * recorded player steps through RunReplay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using UnityEngine;

namespace Battle.Data
{
    public class BattleDataV2
    {
        /// <summary>
        /// 各步驟會用到的參數設置
        /// </summary>
        public static Json STATE_DATA = Json.Parse("[[1,null],[2,[0,0,{\"3\":32,\"4\":33,\"5\":34,\"6\":39,\"8\":41}]],[3,[0,1]],[5,{\"0\":5,\"1\":[]}],[4,1],[2,[0,1,{\"0\":25,\"1\":26,\"2\":27,\"3\":32,\"6\":39}]]]");

        /// <summary>
        /// Maps each state type to a single state object created in the constructor; the same
        /// object is reused whenever Run enters that state again, and adding a type twice would
        /// throw.
        /// </summary>
        protected Dictionary<BattleStateType, BDBaseState> _fsmList = new Dictionary<BattleStateType, BDBaseState>();

        /// <summary>
        /// 當前觸發的被動技能結果
        /// </summary>
        public List<BDBaseActionResult> ActionResults = new List<BDBaseActionResult>();

        /// <summary>
        /// 新戰鬥統一資料
        /// </summary>
        /// <param name="data"></param>
        public BattleDataV2(Json data)
        {
            // Assigned before any manager is built, so Instance already refers to this battle
            // while the managers are created and the opening actions run; a later construction,
            // including one by Verify, replaces it.
            Instance = this;
            BattleEvent = new BattleEvent();

            Type = (BattleType) data["type"].i;
            ResultType = BattleResultType.None;
            // The random generator is seeded from the battle data, so rebuilding from the same
            // Json in Verify starts from the same seed.
            Random = new BDRandom((ulong) data["seed"]);
            Info = new BDInfoManager(Type, data["i"]);
            Steps = new BDStepManager(Type, data["monster"]);
            Teams = new BDTeamManager(data["team"]);
            Map = new BDMapManager();
            Box = new BDBoxManager();
            Monster = new BDMonsterManager();
            User = new BDUserManager();
            Record = new BDRecord();
            Passive = new BDPassiveContainer();
            // pay and restore are optional keys; without restore the battle gets an empty
            // BDRestore of type None with no handles.
            Pay = data.ContainsKey("pay") ? data["pay"] : null;
            Restore = data.ContainsKey("restore") ? new BDRestore(data["restore"]) : new BDRestore();

            //出現次數，每回合會加1
            NowRound = 0;

            // Within this class only the constructor sets this, to 0.
            SubRoundCount = 0;

            //每回合移動格數超過這數量，最終傷害強化
            FinalHurtRate = Common.Settings.PBSettingsV3.BattleValue[109].Value.ExPercentToRate();
            // Stays 0 unless GoNextRound runs in a PVP_CROSS battle.
            ExHurtStep = 0;

            //初始狀態
            CurrectState = BattleStateType.Nil;

            //所有狀態
            _fsmList.Add(BattleStateType.BattleStart, new BDState_BattleStart());
            _fsmList.Add(BattleStateType.StepStart, new BDState_StepStart());
            _fsmList.Add(BattleStateType.EnemyOpenAction, new BDState_EnemyOpenAction());
            _fsmList.Add(BattleStateType.RoundStart, new BDState_RoundStart());
            _fsmList.Add(BattleStateType.RoundStartSkill, new BDState_RoundStartSkill());

            _fsmList.Add(BattleStateType.WaitingForPlayer, new BDState_WaitingForPlayer());
            _fsmList.Add(BattleStateType.CreateShapes, new BDState_CreateShapes());

            _fsmList.Add(BattleStateType.PutDownShape, new BDState_PutDownShape());
            _fsmList.Add(BattleStateType.CollectionGasByPutDown, new BDState_CollectionGasByPutDown());

            _fsmList.Add(BattleStateType.DumpShape, new BDState_DumpShape());
            _fsmList.Add(BattleStateType.CollectionGasByDump, new BDState_CollectionGasByDump());

            _fsmList.Add(BattleStateType.EnterDumpSkill, new BDState_EnterDumpSkill());
            _fsmList.Add(BattleStateType.CancelDumpSkill, new BDState_CancelDumpSkill());

            _fsmList.Add(BattleStateType.SelfActionStart, new BDState_SelfActionStart());
            _fsmList.Add(BattleStateType.SelfAction, new BDState_SelfAction());
            _fsmList.Add(BattleStateType.SelfActionEnd, new BDState_SelfActionEnd());

            _fsmList.Add(BattleStateType.EnemyActionStart, new BDState_EnemyActionStart());
            _fsmList.Add(BattleStateType.EnemyAction, new BDState_EnemyAction());
            _fsmList.Add(BattleStateType.EnemyActionEnd, new BDState_EnemyActionEnd());

            _fsmList.Add(BattleStateType.RoundEnd, new BDState_RoundEnd());
            _fsmList.Add(BattleStateType.StepEnd, new BDState_StepEnd());
            _fsmList.Add(BattleStateType.JumpStep, new BDState_JumpStep());

            _fsmList.Add(BattleStateType.SelfDead, new BDState_SelfDead());
            _fsmList.Add(BattleStateType.EnemyDead, new BDState_EnemyDead());

            _fsmList.Add(BattleStateType.BattleWin, new BDState_BattleWin());
            _fsmList.Add(BattleStateType.BattleLose, new BDState_BattleLose());

            _fsmList.Add(BattleStateType.SelectTarget, new BDState_SelectTarget());
            _fsmList.Add(BattleStateType.MainSkill, new BDState_MainSkill());

            _fsmList.Add(BattleStateType.Continue, new BDState_Continue());
            _fsmList.Add(BattleStateType.GiveUp, new BDState_GiveUp());
            _fsmList.Add(BattleStateType.Restore, new BDState_Restore());

            //開戰時 遊戲內互動
            Teams.RunOpenActions();

            //開場時- 開紅包 / 出現怪獸
            Steps.RunOpenActions();
        }

        /// <summary>
        /// 戰鬥資料即時事件
        /// </summary>
        public static BattleDataV2 Instance { get; private set; }
        /// <summary>
        /// A new event object is created for each battle instance.
        /// </summary>
        public BattleEvent BattleEvent { get; private set; }

        /// <summary>
        /// 戰鬥類型
        /// </summary>
        public BattleType Type { get; private set; }

        /// <summary>
        /// 戰鬥結果
        /// </summary>
        public BattleResultType ResultType { get; set; }

        /// <summary>
        /// 亂數
        /// </summary>
        public BDRandom Random { get; protected set; }

        /// <summary>
        /// 關卡/闖關資訊
        /// </summary>
        public BDInfoManager Info { get; protected set; }

        /// <summary>
        /// 關卡闖關內同步
        /// </summary>
        public BDStepManager Steps { get; protected set; }

        public BDTeamManager Teams { get; protected set; }

        /// <summary>
        /// 地圖總管理
        /// </summary>
        public BDMapManager Map { get; protected set; }

        /// <summary>
        /// 箱子總管理
        /// </summary>
        public BDBoxManager Box { get; protected set; }

        /// <summary>
        /// 怪獸總管理
        /// </summary>
        public BDMonsterManager Monster { get; protected set; }

        /// <summary>
        /// 使用者總管理
        /// </summary>
        public BDUserManager User { get; protected set; }

        /// <summary>
        /// 戰鬥發生紀錄
        /// </summary>
        public BDRecord Record { get; protected set; }

        public BDPassiveContainer Passive { get; protected set; }

        /// <summary>
        /// 金幣
        /// </summary>
        public Json Pay { get; private set; }

        /// <summary>
        /// 復原戰鬥
        /// </summary>
        public BDRestore Restore { get; private set; }

        /// <summary>
        /// 當前戰鬥回合
        /// </summary>
        public int NowRound { get; protected set; }

        public int SubRoundCount { get; set; }

        /// <summary>
        /// 最終傷害提升倍數
        /// </summary>
        public float FinalHurtRate { get; private set; }

        /// <summary>
        /// 標為「滑動**格數可博取額外傷害加成」那步數
        /// </summary>
        public int ExHurtStep { get; private set; }

        /// <summary>
        /// The last state entered through ChangeState; Nil until the first ChangeState call.
        /// </summary>
        public BattleStateType CurrectState { get; private set; }

        /// <summary>
        /// Records the state as current and returns its registered object without running it; Run
        /// calls RunData afterwards.
        /// </summary>
        public BDBaseState ChangeState(BattleStateType type)
        {
            CurrectState = type;
            return GetState(type);
        }

        /// <summary>
        /// Virtual, so a derived class can supply different state objects; the base version throws
        /// NotSupportedException for any type not registered in _fsmList.
        /// </summary>
        protected virtual BDBaseState GetState(BattleStateType type)
        {
            if (_fsmList.ContainsKey(type))
            {
                return _fsmList[type];
            }

            throw new NotSupportedException("出現未定義的戰鬥狀態:" + type.ToString());
        }


        protected void Run(BattleStateType type, Json param = null)
        {
            // Nil ends a chain, and once ResultType is no longer None no further state runs, so
            // setting a result stops the whole chain.
            if (type == BattleStateType.Nil || ResultType != BattleResultType.None)
            {
                return;
            }

            BDBaseState tempState = ChangeState(type);
            // The state decides its outcome here, including the GoToNextState value read below.
            tempState.RunData(param); //執行結果

            #region ===========死亡檢查-------------------------

            // 原有狀態跳轉改為死亡判定
            if (User.UserObj.IsGameOver)
            {
                // The user's game-over check runs first, so SelfDead replaces whatever next state
                // the state chose. Each flag is cleared before recursing; otherwise the check
                // after the follow-up state would still find it set and enter the death state
                // again.
                User.UserObj.IsGameOver = false;
                Run(BattleStateType.SelfDead);
            }
            else if (Monster.IsClearMonster)
            {
                Monster.IsClearMonster = false;
                Run(BattleStateType.EnemyDead);
            }
            else if (tempState.GoToNextState != BattleStateType.Nil)
            {
                // With no death, the chain follows the state's own choice, one nested call per
                // transition, until a state returns Nil.
                Run(tempState.GoToNextState);
            }

            #endregion
        }

        /// <summary>
        /// 【復原專用】
        /// 執行一個戰鬥步驟，包含狀態與參數
        /// 只接受玩家操作範圍內的步驟，其餘步驟視為未定義
        /// </summary>
        /// <param name="type"></param>
        /// <param name="param"></param>
        public void RunReplay(BattleStateType type, Json param)
        {
            // Both bounds are exclusive: Nil, anything below it and every code of 13 or more throw
            // instead of running, so Verify stops at the first such step.
            if (type > BattleStateType.Nil && (int)type < 13)
            {
                Run(type, param);
            }
            else
            {
                throw new NotSupportedException("未定義的戰鬥重現步驟 : " + type.ToString());
            }
        }

        /// <summary>
        /// 按照BattlePassive表把被動技能buff放到BDPassiveContainer（在Run之前，一回合初始化時，確認哪些被動技能被觸發）
        /// </summary>
        public void RunReadyPassive()
        {
            // Results of the previous call are discarded first and replaced with whatever the
            // queued passives produce; the container's queue is emptied by the same call.
            ActionResults.Clear();
            ActionResults.AddRange(Passive.RunPassive());
        }

        #region 回合 與 被動技能執行緒 控制

        /// <summary>
        /// 進到下一個回合
        /// </summary>
        /// <returns></returns>
        public int GoNextRound()
        {
            // Incremented before the resets, so the first call moves from round 0 to 1 and returns
            // 1.
            NowRound += 1;
            Map.ResetByRound();
            Monster.ResetByRound();

            // Only PVP_CROSS battles recompute ExHurtStep per round; other battle types keep it at
            // 0.
            if (Type == BattleType.PVP_CROSS)
            {
                ExHurtStep = Common.Settings.PBSettingsV3.BattleValue.GetExHurtStep(NowRound);
            }

            return NowRound;
        }

        #endregion

        #region 兩種移動拼圖方法：置入、移除（置入-正常流程， 移除- 拼圖技能）

        /// <summary>
        /// 有一個拼圖被放上去了
        /// </summary>
        /// <returns>移動的列表</returns>
        public Json PutDownShape(BattleBoxType type, int index, Json putIndex)
        {
            // 取得拼圖
            BDBaseShape shape = Box.GetShape(type, index);
            // 執行置入地板
            var targetIndexs = Map.PutDownShape(putIndex, shape);

            // The returned array is [box type code, shape index, indexes returned by
            // Map.PutDownShape].
            var info = new Json();
            info.IsArray = true;
            info[0] = (int)type;
            info[1] = index;
            info[2] = targetIndexs;

            return info;
        }

        /// <summary>
        /// 將拼圖進行索引前移列表
        /// </summary>
        /// <param name="type">準備區</param>
        /// <param name="index">被移除的拼圖</param>
        /// <returns> </returns>
        public Json RemoveShape(BattleBoxType type, int index)
        {
            // The [type, index] pair is built before the box is changed, and the removed shape
            // returned by Box.RemoveShape is not kept.
            Json current = new Json();
            current.IsArray = true;
            current[0] = (int)type;
            current[1] = index;

            //資料上處理移除
            Box.RemoveShape(type, index);

            return current;
        }

        /// <summary>
        /// 執行拼圖分解
        /// </summary>
        /// <param name="type">準備區</param>
        /// <param name="index">要分解的工廠Index</param>
        /// <returns></returns>
        public Json DumpShape(BattleBoxType type, int index)
        {
            // Every call adds one to Record.DumpNum before removing the shape, then returns the
            // same [type, index] pair that RemoveShape does.
            Record.DumpNum += 1;

            BDBaseShape shape = Box.RemoveShape(type, index);

            Json current = new Json();
            current.IsArray = true;
            current[0] = (int)type;
            current[1] = index;
            return current;
        }

        #endregion

        #region 使用索引正確對應回戰鬥用之資料物件

        /// <summary>
        /// 依照給定參數取得戰鬥中的Object
        /// </summary>
        /// <param name="type"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public IBDActionObj ToBDActionObj(BattleTargetType type, int index)
        {
            // Resolves a target type plus index to the object it names; types not handled here
            // return null.
            switch (type)
            {
                    // 核心
                case BattleTargetType.Core:
                    return User.UserObj;

                    // 地板方塊
                case BattleTargetType.MapBlock:
                    return Map.GetBlockObj(index);

                // 怪獸
                case BattleTargetType.Monster:
                    return Monster.GetMonster(index);

                // 工廠
                case BattleTargetType.ShapeFactory:
                    // Factories and shape blocks are looked up only in the Main box.
                    return Box.GetFactory(BattleBoxType.Main, index);

                // 方塊
                case BattleTargetType.ShapeBlock:
                    // The index packs factory and block as factory*100 + block: 305 gives factory
                    // 3, block 5, so block numbers must stay under 100 to decode correctly.
                    int factoryNo = index / 100;
                    int blockNo = index % 100;
                    BDBaseShapeFactory factory = Box.GetFactory(BattleBoxType.Main, factoryNo);
                    // A missing or empty factory yields null instead of a block.
                    return factory != null && !factory.IsEmpty ? factory.Shape.GetShapeBlock(blockNo) : null;
            }

            return null;
        }

        #endregion

        public static BattleDataV2 Verify(Json battle, Json handle)
        {
            // Building the battle runs its opening actions and sets Instance to this new battle.
            BattleDataV2 result = new BattleDataV2(battle);
            int count = 0;

            foreach (KeyValuePair<string, Json> handleData in handle)
            {
                // Each handle is a [state code, param] pair, replayed in order; RunReplay throws
                // on codes outside the player range.
                result.RunReplay((BattleStateType) handleData.Value[0].i, handleData.Value[1]);
                count++;

                // A result before the last handle fails the replay: with 5 handles and a result
                // after the 3rd, count is 3 and the check throws, while a result on the 5th
                // passes.
                if (result.ResultType != BattleResultType.None && count != handle.Count)
                {
                    throw new System.NotSupportedException("戰鬥已經結束卻還有操作步驟沒完成");
                }
            }

            return result;
        }
    }
}
