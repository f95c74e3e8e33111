/*
 * Scripts the second tutorial battle. On top of the normal BattleDataV2 flow, it removes critical
 * hits from every model. For rounds 0 to 8, it replaces chosen battle states with fixed tutorial
 * states. The base class asks GetState for a state each time the battle moves on. This override
 * answers with a scripted state only when both NowRound and the requested type match a listed
 * pair; otherwise it hands the request back to the base class.
 */
using Battle;

namespace Battle.Data
{
    /// <summary>
    /// 第二場教學: 每回合的拼圖與訊息都是固定的 (BDTeach2_N_* 用在第 N 回合)。
    /// </summary>
    public class BattleTeach2Data : BattleDataV2
    {
        /// <summary>
        /// The base constructor runs first, so any team setup done there is already in place before
        /// the crit rate is changed.
        /// </summary>
        public BattleTeach2Data(Json data)
            : base(data)
        {
            // No critical hits, so the scripted damage stays the same every run.
            foreach (var model in Teams.GetAllData())
            {
                model.AddPercent(PlayerAbilityRate.Crits, -100);
            }
        }

        /// <summary>
        /// Round 0 is the start; a state not listed for a round falls back to the normal one.
        /// </summary>
        protected override BDBaseState GetState(BattleStateType type)
        {
            // The outer switch picks the round and the inner one picks the state type. Each inner
            // switch ends with break, so an unlisted type in a listed round falls through to
            // base.GetState, and so does any round above 8. Example: round 2 with RoundEnd gives
            // BDTeach2_2_RoundEnd, but round 2 with CollectionGasByPutDown gets the base state.
            switch (NowRound)
            {
                // Round 0 comes before the first turn and replaces only BattleStart.
                case 0:
                    switch (type)
                    {
                        case BattleStateType.BattleStart:
                            return new BDTeach2_1_BattleStart();
                    }
                    break;
                case 1:
                    switch (type)
                    {
                        // Every call builds a fresh state object, so a scripted state keeps no
                        // fields from one request to the next.
                        case BattleStateType.CreateShapes:
                            return new BDTeach2_1_CreateShapes();
                        case BattleStateType.PutDownShape:
                            return new BDTeach2_1_PutDownShape();
                        case BattleStateType.CollectionGasByPutDown:
                            return new BDTeach2_1_CollectionGasByPutDown();
                    }
                    break;
                case 2:
                    switch (type)
                    {
                        case BattleStateType.CreateShapes:
                            return new BDTeach2_2_CreateShapes();
                        case BattleStateType.PutDownShape:
                            return new BDTeach2_2_PutDownShape();
                        case BattleStateType.RoundEnd:
                            return new BDTeach2_2_RoundEnd();
                    }
                    break;
                case 3:
                    switch (type)
                    {
                        case BattleStateType.CreateShapes:
                            return new BDTeach2_3_CreateShapes();
                        case BattleStateType.PutDownShape:
                            return new BDTeach2_3_PutDownShape();
                        case BattleStateType.RoundStart:
                            return new BDTeach2_3_RoundStart();
                    }
                    break;
                case 4:
                    switch (type)
                    {
                        case BattleStateType.CreateShapes:
                            return new BDTeach2_4_CreateShapes();
                        case BattleStateType.PutDownShape:
                            return new BDTeach2_4_PutDownShape();
                        case BattleStateType.CollectionGasByPutDown:
                            return new BDTeach2_4_CollectionGasByPutDown();
                    }
                    break;
                case 5:
                    switch (type)
                    {
                        case BattleStateType.CreateShapes:
                            return new BDTeach2_5_CreateShapes();
                        case BattleStateType.PutDownShape:
                            return new BDTeach2_5_PutDownShape();
                        case BattleStateType.CollectionGasByPutDown:
                            return new BDTeach2_5_CollectionGasByPutDown();
                    }
                    break;
                case 6:
                    switch (type)
                    {
                        case BattleStateType.CreateShapes:
                            return new BDTeach2_6_CreateShapes();
                        case BattleStateType.PutDownShape:
                            return new BDTeach2_6_PutDownShape();
                        case BattleStateType.CollectionGasByPutDown:
                            return new BDTeach2_6_CollectionGasByPutDown();
                        // Round 6 is the only round that also scripts SelfAction.
                        case BattleStateType.SelfAction:
                            return new BDTeach2_6_SelfAction();
                    }
                    break;
                case 7:
                    switch (type)
                    {
                        case BattleStateType.CreateShapes:
                            return new BDTeach2_7_CreateShapes();
                        // Round 7 scripts DumpShape and EnemyActionStart instead of PutDownShape,
                        // so a PutDownShape request in this round gets the base state.
                        case BattleStateType.DumpShape:
                            return new BDTeach2_7_DumpShape();
                        case BattleStateType.EnemyActionStart:
                            return new BDTeach2_7_EnemyActionStart();
                    }
                    break;
                case 8:
                    switch (type)
                    {
                        // Round 8 is the last scripted round; from round 9 on, every request
                        // reaches the base class.
                        case BattleStateType.CreateShapes:
                            return new BDTeach2_8_CreateShapes();
                        case BattleStateType.PutDownShape:
                            return new BDTeach2_8_PutDownShape();
                    }
                    break;
            }
            // This is the fallback for every round and type pair not listed above, and it keeps
            // the rest of the battle on the normal flow.
            return base.GetState(type);
        }
    }
}
