/*
 * Sends the requests in a buffer as HTTP form posts, one after another inside a single coroutine,
 * and parses each reply's text as Json before passing it on. _isSending makes IsReadyToSend false
 * from the first post until the whole buffer is done. When a post fails, the _onFail coroutine
 * gets a fresh NetFailResult; if it sets IsResend, the same form is posted again, otherwise an
 * error is dispatched and the next request is sent.
 */
using System;
using System.Collections;
using Engine.Loader;
using UnityEngine;

namespace Engine.Net
{
    /// <summary>
    /// NetMode.Version2: each request is posted to Url, one at a time, as form field "data" (the
    /// request packet) with "ssid" and "session" once logged in. A request without a reply goes
    /// to the fail routine, which may ask for it to be sent again.
    /// </summary>
    public class NetWebControl : NetBaseControl
    {
        private Func<NetFailResult, IEnumerator> _onFail;
        private bool _isSending;

        public NetWebControl(string url, Func<NetFailResult, IEnumerator> onFail) : base(url)
        {
            _onFail = onFail;
        }

        public override bool IsReadyToSend()
        {
            return !_isSending;
        }

        public override IEnumerator SendRequests(RequestBuf buffer)
        {
            _isSending = true;
            for (int i = 0; i < buffer.Requests.Length; i++)
            {
                INetRequest request = buffer.Requests[i];
                var form = new WWWForm();
                form.AddField("data", request.GetRequestPacketProtocol().ToString());
                // Login requests are sent without ssid and session, and so is any request while
                // IsConnect is false.
                if (!buffer.IsLogin && IsConnect())
                {
                    form.AddField("ssid", Ssid);
                    form.AddField("session", Session);
                }

                while (true)
                {
                    // Each attempt uses a new WWWPostRequest but the same form, so a resend
                    // carries identical fields.
                    var post = new WWWPostRequest(Url, form);
                    yield return post.Start();
                    // WWWRequest sets Data to null on error, so null here means the post failed.
                    if (post.Data != null)
                    {
                        SetReply(request, post.Data.text);
                        break;
                    }

                    // A new result object for each failure, so a resend chosen earlier does not
                    // carry over to this one.
                    var failResult = new NetFailResult();
                    if (_onFail != null)
                    {
                        yield return CoroutineV2.StartCoroutine(_onFail(failResult));
                    }
                    if (!failResult.IsResend)
                    {
                        DispatchError(NetConnectErrorType.RESULT_IS_NULL, null);
                        // Only this request is given up; the for loop still sends the requests
                        // after it.
                        break;
                    }
                }
            }
            _isSending = false;
        }

        private void SetReply(INetRequest request, string text)
        {
            Json reply;
            try
            {
                // Text that does not parse dispatches RESULT_JSON_DECODE_ERROR, and no reply is
                // set for that request.
                reply = Json.Parse(text);
            }
            catch (Exception e)
            {
                DebugEx.LogWarning("Reply of rid [", request.GetRequestId(), "] is not json : ", e.Message);
                DispatchError(NetConnectErrorType.RESULT_JSON_DECODE_ERROR, null);
                return;
            }
            // Hands the parsed Json to the SetReply overload that takes Json.
            SetReply(request, reply);
        }
    }
}
