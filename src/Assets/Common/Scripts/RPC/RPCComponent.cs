// Stands in for the chat socket client. No chat server is rebuilt for this game. Online, a connect
// attempt is reported as failed, so the socket is never connected, nothing is received and no call
// is sent. Offline (GAME_NET_MODE), the socket connects to a stand-in of the chat server that takes
// the calls and gives the notices the offline replies bring (Notify), a frame later as a push comes.
using System;
using System.Collections;
using Engine.Configs;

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

        private bool _connected;

        public bool IsConnected { get { return _connected; } }

        public void Connect(string ip, int port)
        {
            if (OnConnecting != null) OnConnecting();
            if (Config.NetMode == NetModeType.Offline)
            {
                _connected = true;
                if (OnConnected != null) OnConnected();
                return;
            }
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
            return _connected;
        }

        /// <summary>
        /// The offline chat server's "rid" notice that these requests' data changed, pushed to a
        /// connected socket on the next frame.
        /// </summary>
        public void Notify(params int[] rids)
        {
            if (_connected)
            {
                CoroutineV2.StartCoroutine(Push(Json.Parse(rids)));
            }
        }

        private IEnumerator Push(Json rids)
        {
            yield return null;
            if (OnRemoteCall != null) OnRemoteCall("rid", rids);
        }
    }
}
