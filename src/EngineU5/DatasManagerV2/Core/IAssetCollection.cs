using System.Collections;

namespace EngineU5.DatasManagerV2.Core
{
    /// <summary>
    /// The assets of one asset bundle or Resources path. Stepping it runs its download or load.
    /// </summary>
    public interface IAssetCollection : IDownload
    {
        /// <summary>
        /// 載入全部資源.
        /// </summary>
        IEnumerator LoadAllAssetsAsync();

        /// <summary>
        /// 取得資源. A null name means the first asset of the type.
        /// </summary>
        IAssetRequest<TUnityAsset> GetAssetAsync<TUnityAsset>(string name = null) where TUnityAsset : UnityEngine.Object;
    }
}
