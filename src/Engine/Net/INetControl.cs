using System.Collections;

using Facebook.Unity;


namespace Engine.Net
{
    /// <summary>
    /// SendRequests returns an IEnumerator, so callers run it as a Unity coroutine across frames.
    /// </summary>
    public interface INetControl
    {
        /// <summary>
        ///     Send Requests
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        IEnumerator SendRequests(RequestBuf buffer);

        /// <summary>
        /// 로그인 성공 시 인코딩 키, 세션값 설정.
        /// </summary>
        /// <param name="ssid"></param>
        /// <param name="session"></param>
        void LoginSuccess(string ssid, string session);

        /// <summary>
        /// 네트워크 닫기.
        /// </summary>
        void Close();

        bool IsReadyToSend();

        bool IsConnect();
    }
}
