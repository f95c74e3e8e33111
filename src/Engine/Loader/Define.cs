namespace Engine.Loader
{
    public enum LoadType
    {
        Download,
        CacheOrDownload,
    }

    /// <summary>
    /// Timeout and Error are separate end states, so checks for failure must handle both.
    /// </summary>
    public enum WWWRequestState
    {
        /// <summary>
        /// 조건을 만족하지 못하여 준비중 상태.
        /// </summary>
        Ready,

        /// <summary>
        /// 다운로드 중.
        /// </summary>
        Run,

        /// <summary>
        /// 다운로드 성공.
        /// </summary>
        Complete,

        /// <summary>
        /// 타임 아웃.
        /// </summary>
        Timeout,

        /// <summary>
        /// 다운로드 에러.
        /// </summary>
        Error,
    }
}
