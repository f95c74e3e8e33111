/*
 * Fetches a text file by download and returns its text, giving the key passed through
 * ExRemoveExtension as ResKey.
 */
using UnityEngine;
using Engine.Loader;

namespace Engine.Datas
{
    public class TextGetter : BaseGetter
    {
        public TextGetter(string key, int ver) : base(key, ver)
        {
        }
        public override string ResKey
        {
            get
            {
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
                DebugEx.LogError("[Error] the TextGetter data is null.");
                return null;
            }
            return Request.Data.text;
        }
        public override System.Type GetDataType()
        {
            return typeof(string);
        }
    }
}
