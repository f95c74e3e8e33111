/*
 * Empty BaseUIStage implementation that reports SID.NONE, does nothing on awake or end, and whose
 * ShowStage coroutine finishes immediately.
 */
using Assets.Common.Scripts.Stage;
using System.Collections;
using UnityEngine;

public class PureMain : BaseUIStage
{
    override public SID NowSID { get { return SID.NONE; } }

    override public void AwakeStage()
    {
    }

    override public IEnumerator ShowStage(SID fromSid, params object[] param)
    {
        yield break;
    }
    override public void EndStage()
    {
    }
}
