namespace Engine.Net
{
    /// <summary>
    /// Members run roughly by how far a response got: none, unparsable, missing status, then
    /// server-side failures. Values follow declaration order, so logged numbers shift if members
    /// are reordered.
    /// </summary>
    public enum NetConnectErrorType
    {
        /// <summary>
        /// 서버로부터 요청에 대한 응답을 받지 못한 경우(Timeout), 또는 결과 값이 비정상 적일때
        /// </summary>
        RESULT_IS_NULL,

        /// <summary>
        /// 인터넷 연결이 되었으나 서버의 응답값이 JSON 포멧이 아닌 경우. 
        /// JSON 포멧으로 선언된 Request가 있을때, JSON 포멧이 아니라는 에러 메세지를 받았다면 개발자 문제.(개발 방식 상 Request는 JSON 으로 보내도록 되어 있음.), 그 외에는 서버에서 JSON 포멧으로 내려주지 않는 문제.
        /// </summary>
        RESULT_JSON_DECODE_ERROR,

        /// <summary>
        /// 결과 Json 에 status 에 대한 정보가 없는 경우(클라이언트와 서버 간 프로토콜 어긋남)
        /// </summary>
        NO_STATUS,

        /// <summary>
        /// 결과 Json 의 Status 가 Exception인 경우(서버의 비지니스 로직 처리 중 에러)
        /// </summary>
        EXCEPTION_STATUS,

        /// <summary>
        /// 결과 Json 의 Cmd 에 대한 응답 Status가 실패인 경우(정상 프로토콜, 정상 통신, 서버 로직 처리 결과 false)
        /// </summary>
        ERROR_TYPE_CMD_STATUS,

        /// <summary>
        /// 결과 Json 의 Cmd 에 대한 응답 text가 JsonString이 아닌 경우, 에러 로그를 체크할 필요가 있음(정상 프로토콜, 정상 통신, 서버 로직 처리 결과 false)
        /// </summary>
        ERROR_TYPE_STRINGIFY
    }

    /// <summary>
    /// 마스크 이벤트 타입.
    /// </summary>
    public enum NetMaskEventType
    {
        /// <summary>
        /// 마스킹 시작.
        /// </summary>
        OPEN,

        /// <summary>
        /// 마스킹 종료.
        /// </summary>
        CLOSE,
    }

    /// <summary>
    /// 마스크 타입.
    /// </summary>
    public enum NetMaskType
    {
        /// <summary>
        /// 마스킹 없음.
        /// </summary>
        NONE,

        /// <summary>
        /// 마스킹 타입 1.
        /// </summary>
        TYPE_1,

        /// <summary>
        /// 마스킹 타입 2.
        /// </summary>
        TYPE_2,
    }

    /// <summary>
    /// Net Mode
    /// </summary>
    public enum NetMode
    {
        /// <summary>
        /// 디버그 모드(로컬이라 서버 없음)
        /// </summary>
        Debug,
        /// <summary>
        /// Debug, listed first, is the default value of an unset NetMode field.
        /// </summary>
        Version1,
        Version2
    }
}
