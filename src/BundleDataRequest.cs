/*
 * Describes a request for named assets packed in one asset bundle, identified by the key and a
 * version. The bundle's download path comes from the key. Each asset's lookup path joins the key
 * and its object name through Bundle2Res. HandleBundleData pulls every named asset out of a loaded
 * bundle into the request's results.
 */
using UnityEngine;
using System.Collections;
using Engine.Datas;
using System.Collections.Generic;
using Engine.Loader;

public class BundleDataRequest : Engine.Datas.BaseDataRequest
{
    public BundleDataRequest(string key, int ver, params string[] objectKeys)
        : base(key, ver)
    {
        ObjectKeys = objectKeys;
    }

    public virtual string[] ObjectKeys { get; protected set; }

    public override string ResPath
    {
        get
        {
            if (IsCheckLocal)
            {
                return ResPaths(0);
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// Only a single-object request has one ResPath to check locally; with zero or several keys,
    /// ResPath is empty.
    /// </summary>
    public override bool IsCheckLocal { get { return ObjectKeys != null && ObjectKeys.Length == 1; } }

    public virtual string ResPaths(int i)
    {
        if (ObjectKeys == null)
        {
            return string.Empty;
        }
        // Bugs: Path contains '.' when using Resource.load(Path)
        return Engine.Datas.DatasManager.Bundle2Res(_key, ObjectKeys[i]);
    }

    public override string DownloadPath
    {
        get
        {
            return LoaderManager.ChangeToBundlePath(_key);
        }
    }
    public override object GetData(LoadRequest request)
    {
        if (request.Data == null)
        {
            DebugEx.LogError("[Error] the BundleGetter data is null.");
            return null;
        }
        return request.Data.assetBundle;
    }

    /// <summary>
    /// Loads the assets one at a time in ObjectKeys order, waiting for each, and stores each under
    /// the path that ResPaths gives for its index.
    /// </summary>
    public virtual IEnumerator HandleBundleData(AssetBundle bundle)
    {
        for (int i = 0; i < ObjectKeys.Length; i++)
        {
            AssetBundleRequest req = bundle.LoadAssetAsync(ObjectKeys[i], typeof(Object));
            yield return req;
            if (req != null)
            {
                AddData(ResPaths(i), req.asset);
            }
        }
    }

    public override System.Type GetDataType()
    {
        return typeof(AssetBundle);
    }
}
