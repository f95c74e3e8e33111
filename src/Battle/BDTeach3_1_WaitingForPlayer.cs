/*
 * Before the base waiting view runs, GuideOperatePanel.ChcekCreateOperate is called with the
 * current canvas and the Battle_Method guide page.
 */
using System.Collections;
using Battle.View;
using Battle.Data;

namespace Battle
{
    public class BDTeach3_1_WaitingForPlayer : BDState_WaitingForPlayer
    {
       
        public override IEnumerator UpdateView()
        {
            GuideOperatePanel.ChcekCreateOperate(MainControl.NowCanvas, GuideBook.SubPageType.Battle_Method);
            return base.UpdateView();
        }
    }
    
}
