namespace Engine.Net
{
    /// <summary>
    /// Requests handed to a net control in one go, sent in order. Login requests go without the
    /// session, since they are what opens it.
    /// </summary>
    public class RequestBuf
    {
        public RequestBuf(bool isLogin, params INetRequest[] requests)
        {
            IsLogin = isLogin;
            Requests = requests;
        }

        public bool IsLogin { get; private set; }

        public INetRequest[] Requests { get; private set; }
    }
}
