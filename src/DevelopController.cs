/*
 * A UI stage whose NowSID is SID.DevelopController.
 */
using Assets.Common.Scripts.Stage;

// 培養
public class DevelopController : BaseUIStage
{
    public override SID NowSID
    {
        get { return SID.DevelopController; }
    }
}
