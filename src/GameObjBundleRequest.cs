/*
 * Bundle request whose assets are loaded as GameObjects, so each name must match a GameObject
 * asset in the bundle; results are stored under the same paths as in the base request.
 */
using UnityEngine;
using System.Collections;
using Engine.Datas;

public class GameObjBundleRequest : BundleDataRequest
{
    public GameObjBundleRequest(string key, int ver, params string[] objectKeys)
        : base(key, ver, objectKeys)
    {
    }

    public override IEnumerator HandleBundleData(AssetBundle bundle)
    {
        for (int i = 0; i < ObjectKeys.Length; i++)
        {
            AssetBundleRequest req = bundle.LoadAssetAsync(ObjectKeys[i], typeof(GameObject));
            yield return req;
            if (req != null)
            {
                AddData(ResPaths(i), req.asset);
            }
        }
    }
}
