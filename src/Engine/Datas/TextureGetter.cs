/*
 * Fetches an image by download and returns it as a texture, giving the key passed through
 * ExRemoveExtension as ResKey.
 */
using UnityEngine;
using Engine.Loader;

namespace Engine.Datas
{
    public class TextureGetter : BaseGetter
    {
        public TextureGetter(string key, int ver) : base(key, ver)
        {
        }
        public override string ResKey {
            get {
                return Key.ExRemoveExtension();
            }
        }
        /// <summary>
        /// Called from the base constructor; stores a Download request for the key and version.
        /// </summary>
        protected override void CreateRequest(string key, int ver)
        {
            Request = new LoadRequest(LoadType.Download, key, ver);
        }
        public override object GetData()
        {
            // Without loaded data, the result is null and an error is logged.
            if (Request.Data == null)
            {
                DebugEx.LogError("[Error] the TextureGetter data is null.");
                return null;
            }
            return Request.Data.texture;
        }
        public override System.Type GetDataType()
        {
            return typeof(Texture);
        }
    }
}
