/*
 * Static wrapper around RPCComponent.Instance for the socket connection. Connect attaches the
 * connection and remote-call handlers once, then connects to LoginController's socket IP and port.
 * On connect, OnConnectStatusChanged is raised and login and alliance calls are sent; disconnect
 * raises the same event. Incoming calls are mapped by name to RPCReceiveProtocol, and only rid is
 * acted on. Outgoing calls are sent under the lower-case enum name.
 */
using Assets.Common.Scripts.Net.Request;
using Common.Data;
using System;
using Common.Settings;

namespace Assets.Common.Scripts.RPC
{
    class RPCManagerEx
    {
        /// <summary>
        /// Guards the subscriptions in Connect; without it every reconnect would add the handlers
        /// again and each event would run them several times.
        /// </summary>
        private static bool _hasListenRpcEvents = false;

        public static Action OnConnectStatusChanged { get; set; }
        public static Action<Json> OnUpdateRidReceived { get; set; }

        public static bool IsConnected
        {
            get { return RPCComponent.Instance.IsConnected; }
        }

        public static void Connect()
        {
            if (!_hasListenRpcEvents)
            {
                RPCComponent.Instance.OnConnected += OnRpcConnected;
                RPCComponent.Instance.OnConnectFailed += OnRpcConnectFailed;
                RPCComponent.Instance.OnConnecting += OnRpcConnecting;
                RPCComponent.Instance.OnDisconnect += OnRpcDisconnect;
                RPCComponent.Instance.OnRemoteCall += OnRpcRemoteCall;
                _hasListenRpcEvents = true;
            }
            RPCComponent.Instance.Connect(LoginController.SocketIp, LoginController.SocketPort);
        }

        public static void Disconnect(bool reconnect)
        {
            RPCComponent.Instance.Disconnect(reconnect);
        }
        private static void OnRpcConnected()
        {
            if (OnConnectStatusChanged != null) OnConnectStatusChanged();
            
            // Sends login with the user id and the first two Token entries, then the alliance id,
            // in that order on every successful connect.
            CallRpcMethod(RPCSendProtocol.login, PBDatas.UserData.Id, PBDatas.UserData.Token[0], PBDatas.UserData.Token[1]);
            CallRpcMethod(RPCSendProtocol.alliance, PBDatas.UserData.AllianceId);
        }

        private static void OnRpcRemoteCall(string fn, Json data)
        {
            // The name is matched ignoring case, so "RID" and "rid" both give rid; a name not in
            // the enum makes Enum.Parse throw.
            RPCReceiveProtocol protocol = (RPCReceiveProtocol)(int)Enum.Parse(typeof(RPCReceiveProtocol), fn, true);
            switch(protocol)
            {
                case RPCReceiveProtocol.rid:
                    // Request flags are updated before OnUpdateRidReceived listeners receive the
                    // same data.
                    RequestUpdata.RpcUpdateFlag(data);

                    if (OnUpdateRidReceived != null) OnUpdateRidReceived(data);

                    break;
            }
        }

        private static void OnRpcDisconnect()
        {
            if (OnConnectStatusChanged != null) OnConnectStatusChanged();
        }

        private static void OnRpcConnecting()
        {
        }

        private static void OnRpcConnectFailed()
        {
        }

        private static bool CallRpcMethod(RPCSendProtocol fn, params object[] args)
        {
            // For example, RPCSendProtocol.login is called as "login"; the bool from Call is
            // returned, and the callers here ignore it.
            return RPCComponent.Instance.Call(fn.ToString().ToLower(), args);
        }
    }
}
