namespace EngineU5.DatasManagerV2.Core
{
    /// <summary>
    /// Takes no arguments; the implementer must already hold the texture.
    /// </summary>
    public interface IImageBody
    {
        /// <summary>
        /// 텍스쳐 세팅.
        /// </summary>
        void SetImage();
    }
}
