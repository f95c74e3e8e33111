/*
 * Runs a normal battle, except that in round 1 the WaitingForPlayer state is replaced by
 * BDTeach3_1_WaitingForPlayer; every other request goes to BattleDataV2.
 */
using Battle;

namespace Battle.Data
{
    /// <summary>
    /// 第三場教學: 一般關卡，第一回合等待玩家時開啟操作說明。
    /// </summary>
    public class BattleTeach3Data : BattleDataV2
    {
        public BattleTeach3Data(Json data)
            : base(data)
        {
        }

        protected override BDBaseState GetState(BattleStateType type)
        {
            if (NowRound == 1 && type == BattleStateType.WaitingForPlayer)
            {
                return new BDTeach3_1_WaitingForPlayer();
            }
            return base.GetState(type);
        }
    }
}
