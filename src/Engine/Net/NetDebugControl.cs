using System.Collections;

namespace Engine.Net
{
    /// <summary>
    /// NetMode.Debug: no server. Each request is answered a frame later with its own
    /// GetDebugData reply; a request without one keeps no result.
    /// </summary>
    public class NetDebugControl : NetBaseControl
    {
        public NetDebugControl(string url) : base(url)
        {
        }

        public override IEnumerator SendRequests(RequestBuf buffer)
        {
            for (int i = 0; i < buffer.Requests.Length; i++)
            {
                yield return null;
                Json reply = buffer.Requests[i].GetDebugData();
                if (reply != null)
                {
                    SetReply(buffer.Requests[i], reply);
                }
            }
        }
    }
}
