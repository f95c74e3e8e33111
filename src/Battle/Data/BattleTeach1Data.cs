/*
 * Tutorial battle data: the constructor lowers every team member's crit rate, and GetState swaps
 * in scripted tutorial states for chosen round and state-type pairs, using the normal states for
 * everything else.
 */
using Battle;

namespace Battle.Data
{
    public class BattleTeach1Data : BattleDataV2
    {
        public BattleTeach1Data(Json data)
            : base(data)
        {
            foreach (var model in Teams.GetAllData())
            {
                // Each model's Crits rate gets -100 percent. This runs once, after the base
                // constructor has built Teams.
                model.AddPercent(PlayerAbilityRate.Crits, -100);
            }
        }

        /// <summary>
        /// Returns a tutorial state only when both NowRound and type match a case below.
        /// </summary>
        protected override BDBaseState GetState(BattleStateType type)
        {
            // Round 0 overrides only BattleStart. Rounds 1 to 4 script shape creation plus one
            // more step: round 2 adds SelfAction, round 3 EnemyAction, and round 4 DumpShape.
            switch (NowRound)
            {
                case 0:
                    switch (type)
                    {
                        case BattleStateType.BattleStart:
                            return new BDTeach1_1_BattleStart();
                    }
                    // This is break, not return, so unmatched types in a listed round fall through
                    // to the default state.
                    break;
                case 1:
                    switch (type)
                    {
                        case BattleStateType.CreateShapes:
                            return new BDTeach1_1_CreateShapes();
                        case BattleStateType.PutDownShape:
                            return new BDTeach1_1_PutDownShape();
                    }
                    break;
                case 2:
                    switch (type)
                    {
                        case BattleStateType.CreateShapes:
                            return new BDTeach1_2_CreateShapes();
                        case BattleStateType.PutDownShape:
                            return new BDTeach1_2_PutDownShape();
                        case BattleStateType.SelfAction:
                            return new BDTeach1_2_SelfAction();
                    }
                    break;
                case 3:
                    switch (type)
                    {
                        case BattleStateType.CreateShapes:
                            return new BDTeach1_3_CreateShapes();
                        case BattleStateType.PutDownShape:
                            return new BDTeach1_3_PutDownShape();
                        case BattleStateType.EnemyAction:
                            return new BDTeach1_3_EnemyAction();
                    }
                    break;
                case 4:
                    switch (type)
                    {
                        case BattleStateType.CreateShapes:
                            return new BDTeach1_4_CreateShapes();
                        case BattleStateType.DumpShape:
                            return new BDTeach1_4_DumpShape();
                    }
                    break;
            }
            // Rounds above 4, or any unlisted type, get the standard state from the base class.
            return base.GetState(type);
        }
    }
}
