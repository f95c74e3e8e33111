// Stands in for the chat socket client. No chat server is rebuilt for this game: a connect
// attempt is reported as failed, so the socket is never connected, nothing is received and no
// call is sent.
using System;

namespace Assets.Common.Scripts.RPC
{
    class RPCComponent
    {
        private static RPCComponent _instance;

        public static RPCComponent Instance
        {
            get { return _instance ?? (_instance = new RPCComponent()); }
        }

        public event Action OnConnected;
        public event Action OnDisconnect;
        public event Action<string, Json> OnRemoteCall;
        public event Action OnConnectFailed;
        public event Action OnConnecting;

        public bool IsConnected { get { return false; } }

        public void Connect(string ip, int port)
        {
            if (OnConnecting != null) OnConnecting();
            DebugEx.Log("RPC connect ", ip, ":", port, " failed: no chat server");
            if (OnConnectFailed != null) OnConnectFailed();
        }

        public void Disconnect(bool reconnect)
        {
        }

        /// <summary>
        /// Returns whether the call was sent.
        /// </summary>
        public bool Call(string fn, params object[] args)
        {
            return false;
        }
    }
}
