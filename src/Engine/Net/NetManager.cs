using System;
using System.Collections;
using Engine.Configs;

namespace Engine.Net
{
    /// <summary>
    /// Sends every request through the control of the current mode: Offline answers locally
    /// (NetMode.Debug), Online posts to the server (NetMode.Version2). Requests wait their turn
    /// while the control is busy.
    /// </summary>
    public static class NetManager
    {
        private static NetBaseControl _control;
        private static Func<NetBaseControl.NetFailResult, IEnumerator> _onFail;

        /// <summary>
        /// Raised around each masked request, so a mask can cover the wait.
        /// </summary>
        public static event Action OnOpenMask;
        public static event Action OnCloseMask;

        internal static string Ssid { get { return _control.Ssid; } }

        internal static string Session { get { return _control.Session; } }

        /// <summary>
        /// Keeps the fail routine given earlier.
        /// </summary>
        public static void Initialize(string url, NetModeType mode)
        {
            Initialize(url, mode, _onFail);
        }

        /// <summary>
        /// Can run again with another url or mode; a logged-in session carries over.
        /// </summary>
        public static void Initialize(string url, NetModeType mode, Func<NetBaseControl.NetFailResult, IEnumerator> onFail)
        {
            _onFail = onFail;
            NetMode netMode = (mode == NetModeType.Offline) ? NetMode.Debug : NetMode.Version2;
            NetBaseControl oldControl = _control;
            if (netMode == NetMode.Debug)
            {
                _control = new NetDebugControl(url);
            }
            else
            {
                _control = new NetWebControl(url, onFail);
            }
            if (oldControl != null && oldControl.IsConnect())
            {
                _control.LoginSuccess(oldControl.Ssid, oldControl.Session);
            }
        }

        public static IEnumerator Send(INetRequest request)
        {
            return Send(request, true, false);
        }

        public static IEnumerator SendNoMask(INetRequest request)
        {
            return Send(request, false, false);
        }

        /// <summary>
        /// For the requests that create the session (account creation, login): sent without it.
        /// </summary>
        public static IEnumerator SendLogin(INetRequest request)
        {
            return Send(request, true, true);
        }

        public static void OnLoginSuccess(string ssid, string session)
        {
            _control.LoginSuccess(ssid, session);
            NetBaseEvent<NetConnectEvent>.DispatchEvent(new NetConnectEvent(NetConnectType.CONNECT));
        }

        /// <summary>
        /// Drops the session; isNotify also sends a DISCONNECT NetConnectEvent.
        /// </summary>
        public static void Logout(bool isNotify)
        {
            _control.Close();
            if (isNotify)
            {
                NetBaseEvent<NetConnectEvent>.DispatchEvent(new NetConnectEvent(NetConnectType.DISCONNECT));
            }
        }

        /// <summary>
        /// True from a login until the logout, in either mode.
        /// </summary>
        public static bool IsConnectToServer()
        {
            return _control != null && _control.IsConnect();
        }

        private static IEnumerator Send(INetRequest request, bool isMask, bool isLogin)
        {
            if (isMask && OnOpenMask != null)
            {
                OnOpenMask();
            }
            while (!_control.IsReadyToSend())
            {
                yield return null;
            }
            yield return CoroutineV2.StartCoroutine(_control.SendRequests(new RequestBuf(isLogin, request)));
            if (isMask && OnCloseMask != null)
            {
                OnCloseMask();
            }
        }
    }
}
