/*
 * Single-file download request whose result is the loaded texture; GetData logs an error and
 * returns null when the load produced no data.
 */
using UnityEngine;
using Engine.Datas;

public class TextureDataRequest : Engine.Datas.BaseDataRequest
{
    public TextureDataRequest(string key, int ver) : base(key, ver)
    {
    }

    public override object GetData(Engine.Loader.LoadRequest request)
    {
        if (request.Data == null)
        {
            DebugEx.LogError("[Error] the BundleGetter data is null.");
            return null;
        }
        return request.Data.texture;
    }
    public override System.Type GetDataType()
    {
        return typeof(Texture);
    }
}
