using System;
using UnityEngine;

namespace EngineU5.DatasManagerV2.Core
{
    /// <summary>
    /// A shared download from WWWMgr. Each holder disposes it once when done with it.
    /// </summary>
    public interface IWWW : IDownload, IDisposable
    {
        AssetBundle assetBundle { get; }

        string text { get; }
    }
}
