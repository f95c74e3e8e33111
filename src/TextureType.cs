/// <summary>
/// 圖片版本: the value is the version passed when loading a texture.
/// </summary>
public enum TextureType
{
    /// <summary>資料圖 (item icons)</summary>
    DataTexture = 1,
}
