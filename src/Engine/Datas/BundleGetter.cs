/*
 * Loads an asset bundle through a cache-or-download request and returns the loaded AssetBundle.
 * CreateRequest keeps the caller's key in resKey for ResKey. The path actually requested replaces
 * the extension with LoaderManager.AndoridBundleName.
 */
using UnityEngine;
using System;
using Engine.Loader;

namespace Engine.Datas
{
    public class BundleGetter : BaseGetter
    {
        /// <summary>
        /// Assigned only in CreateRequest, and read by ResKey.
        /// </summary>
        string resKey;

        public BundleGetter(string key, int ver, string[] objectKeys = null) : base(key, ver)
        {
            ObjectKeys = objectKeys;
        }

        /// <summary>
        /// Optional list of object keys, null when omitted. This class stores it but never reads
        /// it.
        /// </summary>
        public string[] ObjectKeys { get; private set; }

        public override string ResKey { get { return resKey.ExRemoveExtension(); } }

        protected override void CreateRequest(string key, int ver)
        {
            resKey = key;
            // The request key differs from the caller's key: the extension is stripped and the
            // bundle suffix appended.
            key = key.ExRemoveExtension() + LoaderManager.AndoridBundleName;
            Request = new LoadRequest(LoadType.CacheOrDownload, key, ver);
        }

        public override object GetData()
        {
            if (Request.Data == null)
            {
                DebugEx.LogError("[Error] the BundleGetter data is null.");
                return null;
            }

            return Request.Data.assetBundle;
        }

        public override Type GetDataType() { return typeof(AssetBundle); }
    }
}
