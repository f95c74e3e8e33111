/*
 * On Go, opens the URL in ParamLists[0] while a coroutine reports the click to the server and
 * shows an error message if the reply carries a failing status.
 */
using Assets.Common;
using Assets.Common.Scripts.Datas;
using Engine.Net;
using System.Collections;
using UnityEngine;

public class Achieve38 : AchieveBase
{
    public override AchieveUnlockType AchieveType { get { return AchieveUnlockType.OpenURL; } }

    public override int PatternId { get { return 56; } }

    public override bool Hyperlink { get { return true; } }

    public override string DefaultStr
    {
        get
        {
            return Pattern;
        }
    }

    public override void ClickGo()
    {
        // OpenURL runs straight after starting the notice and does not wait for the server reply.
        CoroutineV2.Single(NotifyServerClickToURL(AchieveId, Index)).Start(this);

        Application.OpenURL((string)ParamLists[0]);
    }

    public static IEnumerator NotifyServerClickToURL(int achieveid, int index)
    {
        DebugEx.Log("SendRID68 : 超連結點擊");
        RID68Request req = new RID68Request(achieveid, index);
        yield return NetManager.Send(req);
        // Only a correctly received reply with a nonzero status shows the error; a request that
        // fails to return correctly shows nothing.
        if (req.IsResultCorrect() && (req.Status != 0))
        {
            int error = 16004;
            CommonMessage.createOkUI(Common.Settings.PBSettingsV3.String[error].Msg, null);
        }
    }
}
