/*
 * A WWWRequest whose StartWWW loads Path through Unity's cache-or-download call, keyed by version
 * Ver.
 */
using UnityEngine;

namespace Engine.Loader
{
    public class WWWLoadFromCacheOrDownloadRequest : WWWRequest
    {
        public WWWLoadFromCacheOrDownloadRequest(string path, int ver, object[] param = null) : base(path, param)
        {
            Ver = ver;
        }

        public int Ver { get; private set; }

        protected override void StartWWW()
        {
            // A cached copy is reused only when its stored version matches Ver; otherwise it is
            // downloaded again.
            Data = WWW.LoadFromCacheOrDownload(Path, Ver);
        }
    }
}
