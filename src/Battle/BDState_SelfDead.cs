/*
 * Decides what losing all heroes means. In the teaching, guide-task and demo battles it is not a
 * real loss, so the state shows the lose message and returns Nil as the next state. In every other
 * battle type it goes straight to BattleLose with nothing to show.
 */
using System.Collections;

namespace Battle
{
    using Battle.Data;

    using Battle.View;

    public class BDState_SelfDead : BDBaseState
    {
        bool isReallyLose;
        
        public BDState_SelfDead()
        {
        }

        public override BattleStateType GoToNextState {
            get {
                if (isReallyLose)
                    return BattleStateType.BattleLose;
                return BattleStateType.Nil;
            }
        }

        public override void UpdateData(Json param = null)
        {
            // isReallyLose is set on every call, so the next-state choice always matches the
            // current battle type.
            switch (BData.Type)
            {
                case BattleType.TEACH_1:
                case BattleType.TEACH_2:
                case BattleType.TEACH_3:
                case BattleType.GUIDE_TASK_1:
                case BattleType.GUIDE_TASK_2:
                case BattleType.DEMO_1:
                    isReallyLose = false;
                    break;
                default :
                    isReallyLose = true;
                    break;
            }
        }

        public override string ToString()
        {
            return TipSolor("[我方全滅]");
        }

        public override IEnumerator UpdateView()
        {
            if(!isReallyLose)
                return BController.BattleMsgManager.ShowMsg(BattleMsgType.LoseMsg, null);
            return new EmptyRoutine();
        }
    }

}
