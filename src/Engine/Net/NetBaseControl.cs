using System.Collections;

namespace Engine.Net
{
    /// <summary>
    /// Session and reply handling shared by the net controls. A reply is [rid, status, data]
    /// (v1 requests: {"status":..,"data":..}); a fourth element, when present, carries the
    /// server's pushes and goes out as NetBaseEvent&lt;Json&gt;.
    /// </summary>
    public abstract class NetBaseControl : INetControl
    {
        /// <summary>
        /// Handed to the fail routine when a request gets no reply; setting IsResend sends it
        /// again.
        /// </summary>
        public class NetFailResult
        {
            public bool IsResend { get; set; }
        }

        protected NetBaseControl(string url)
        {
            Url = url;
        }

        public string Url { get; private set; }

        public string Ssid { get; private set; }

        public string Session { get; private set; }

        public abstract IEnumerator SendRequests(RequestBuf buffer);

        public void LoginSuccess(string ssid, string session)
        {
            Ssid = ssid;
            Session = session;
        }

        public void Close()
        {
            Ssid = null;
            Session = null;
        }

        public virtual bool IsReadyToSend()
        {
            return true;
        }

        public bool IsConnect()
        {
            return Ssid != null;
        }

        /// <summary>
        /// A negative status is a server-side exception (-1001 duplicate login, -1002 disconnected,
        /// -1003 maintenance, -1004 banned): it is dispatched with [status, data] and the request
        /// keeps no result.
        /// </summary>
        protected void SetReply(INetRequest request, Json reply)
        {
            bool isV1 = reply.ContainsKey("status");
            Json status = isV1 ? reply["status"] : reply[1];
            if (status == null)
            {
                DispatchError(NetConnectErrorType.NO_STATUS, null);
                return;
            }
            if (status.IntValue < 0)
            {
                DispatchError(NetConnectErrorType.EXCEPTION_STATUS, new object[] { status.IntValue, isV1 ? reply["data"] : reply[2] });
                return;
            }
            request.SetResultData(reply);
            if (!isV1 && reply[3] != null)
            {
                NetBaseEvent<Json>.DispatchEvent(reply[3]);
            }
        }

        protected void DispatchError(NetConnectErrorType errType, object[] param)
        {
            DebugEx.LogWarning("Net error : ", errType);
            NetBaseEvent<NetConnectErrorEvent>.DispatchEvent(new NetConnectErrorEvent(errType, param));
        }
    }
}
