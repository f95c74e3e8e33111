using System.Collections;

namespace EngineU5.DatasManagerV2.Core
{
    /// <summary>
    /// Extends IEnumerator so a download can be yielded from a Unity coroutine until it finishes.
    /// </summary>
    public interface IDownload : IEnumerator
    {
        /// <summary>
        /// 다운로드 주소.
        /// </summary>
        string url { get; }

        /// <summary>
        /// 다운로드 에러.
        /// </summary>
        string error { get; }

        /// <summary>
        /// 다운로드 완료 되었나.
        /// </summary>
        bool isDone { get; }

        /// <summary>
        /// 다운로드 진행율.
        /// </summary>
        float progress { get; }

        /// <summary>
        /// 현재 버전.
        /// </summary>
        int version { get; }
    }
}
