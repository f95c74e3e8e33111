/*
 * One guide step at y 220 highlights parts of the first player team and, when present, the active
 * tip's number.
 */
using Battle.Data;
using System.Collections.Generic;

namespace Battle
{
    namespace View
    {
        public class BVTeachMsg2_12 : BVBaseTeachMsg
        {
            protected override void SetStep()
            {
                _nextStep.Enqueue(() =>
                    {
                        List<BVTeachObj> objs = new List<BVTeachObj>();
                        // Points at the parents of the first team's GasBar and UIAttribute, only
                        // the first with a custom finger; PlayerTeams must hold at least one team.
                        objs.Add(new BVTeachObj(BController.PlayManager.PlayerTeams[0].GasBar.transform.parent, new UnityEngine.Vector3(-25f, 0, 0), LookHereFinger.Direction.LD));
                        objs.Add(new BVTeachObj(BController.PlayManager.PlayerTeams[0].UIAttribute.transform.parent));

                        // The tip's number is added only when the active tip is a BVNumberTip;
                        // otherwise just the two team objects are highlighted.
                        BVTip tip = BController.TipManager.TryFindActiveTip();
                        if (tip != null && tip.ExIsFrom(typeof(BVNumberTip)))
                            objs.Add(new BVTeachObj(((BVNumberTip)tip).Num.transform));
                        ShowGuideMsg(1110, new UnityEngine.Vector3(0, 220f), objs.ToArray());
                    });
            }
        }
    }
}
