/*
 * A UI stage whose NowSID is SID.FightMenuController.
 */
using Assets.Common.Scripts.Stage;

// 戰鬥選單
public class FightMenuController : BaseUIStage
{
    public override SID NowSID
    {
        get { return SID.FightMenuController; }
    }
}
