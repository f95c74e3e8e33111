using System;
using System.Collections;
using Assets.Common.Scripts.Net.Request;
using Assets.Common.Scripts.RPC;
using Engine.Configs;
using Engine.Loader;
using Engine.Net;
using UnityEngine;

/// <summary>
/// Online only: while logged in, polls the long-polling server for the RIDs whose data changed
/// (a Json array such as [112, 116]) and hands them on like the chat socket's "rid" notices, so
/// the Cross and Rob pages fetch the new data and raise their LongPollingType events. The
/// offline mode has no server and polls nothing.
/// </summary>
public static class LongPolling
{
    private const float RETRY_SECONDS = 5f;

    private static string _url;
    private static bool _isPolling;

    /// <summary>
    /// Can run again with another url; the running poll uses the new one from its next request.
    /// </summary>
    public static void Initialize(string url)
    {
        _url = url;
        if (Config.NetMode == NetModeType.Online && !_isPolling)
        {
            _isPolling = true;
            CoroutineV2.StartCoroutine(Poll());
        }
    }

    private static IEnumerator Poll()
    {
        while (true)
        {
            if (!NetManager.IsConnectToServer())
            {
                yield return new WaitForSeconds(RETRY_SECONDS);
                continue;
            }
            var form = new WWWForm();
            form.AddField("ssid", NetManager.Ssid);
            form.AddField("session", NetManager.Session);
            var post = new WWWPostRequest(_url, form);
            yield return post.Start();

            Json rids = null;
            if (post.Data != null)
            {
                try
                {
                    rids = Json.Parse(post.Data.text);
                }
                catch (Exception e)
                {
                    DebugEx.LogWarning("LongPolling reply is not json : ", e.Message);
                }
            }
            if (rids == null || !rids.IsArray || rids.Count == 0)
            {
                yield return new WaitForSeconds(RETRY_SECONDS);
                continue;
            }
            RequestUpdata.RpcUpdateFlag(rids);
            if (RPCManagerEx.OnUpdateRidReceived != null)
            {
                RPCManagerEx.OnUpdateRidReceived(rids);
            }
        }
    }
}
