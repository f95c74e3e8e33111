namespace EngineU5.DatasManagerV2.Core
{
    /// <summary>
    /// One asset asked of a collection. Yield it until it is done; hasAsset tells whether it was
    /// found.
    /// </summary>
    public interface IAssetRequest<TUnityAsset> : IDownload where TUnityAsset : UnityEngine.Object
    {
        TUnityAsset asset { get; }

        bool hasAsset { get; }
    }
}
