
namespace Engine.Net
{
    /// <summary>
    /// The two serialization hooks build the request and SetResultData receives the response. Real
    /// request ids must be nonzero, since 0 means none.
    /// </summary>
    public interface INetRequest
    {
        /// <summary>
        ///     Request ID 를 반환하는 이벤트(직렬화 구간)
        /// </summary>
        /// <returns>RequestID, 0이 곧 null</returns>
        int GetRequestId();

        /// <summary>
        ///     Request 를 만드는 이벤트(직렬화 구간)
        /// </summary>
        /// <returns>JsonRequest packet</returns>
        Json GetRequestPacketProtocol();

        /// <summary>
        ///     Response 가 왔을때
        /// </summary>
        /// <param name="result">json result.</param>
        void SetResultData(Json result);

        /// <summary>
        /// 로그용 Json String.
        /// </summary>
        /// <returns></returns>
        Json GetDebugData();
    }
}
