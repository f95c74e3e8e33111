using System.Collections.Generic;
using EngineU5.DatasManagerV2.Core;

namespace EngineU5.DatasManagerV2.Internal
{
    /// <summary>
    /// What AssetMgr and AssetRequest need of a collection beyond IAssetCollection.
    /// </summary>
    internal interface IInternalAssetCollection : IAssetCollection
    {
        AssetsFrom From { get; }

        TUnityAsset GetAsset<TUnityAsset>(string name = null) where TUnityAsset : UnityEngine.Object;

        /// <summary>
        /// The loaded assets that are not yet collected.
        /// </summary>
        IEnumerable<UnityEngine.Object> GetAliveAssets();
    }
}
