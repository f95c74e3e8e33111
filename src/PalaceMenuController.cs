/*
 * A UI stage whose NowSID is SID.PalaceMenuController.
 */
using Assets.Common.Scripts.Stage;

// 宮殿選單
public class PalaceMenuController : BaseUIStage
{
    public override SID NowSID
    {
        get { return SID.PalaceMenuController; }
    }
}
