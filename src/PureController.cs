/*
 * Fills the BaseUIStage contract with no behaviour: it reports SID.NONE, and ShowStage ends at
 * once without waiting a frame.
 */
using Assets.Common.Scripts.Stage;
using System.Collections;
using UnityEngine;

public class PureController : BaseUIStage
{
    override public SID NowSID { get { return SID.NONE; } }

    override public void AwakeStage() { }
    override public IEnumerator ShowStage(SID fromSid, params object[] param)
    {
        yield break;
    }

    override public void EndStage() { }
}
