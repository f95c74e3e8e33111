/*
 * Loads every requested object key from an asset bundle as a GameObject, one at a time and
 * asynchronously. Each loaded asset is stored under ResPaths(i). Jigsaw then finds the child of
 * the main object whose name was given to the constructor.
 */
using System.Collections;
using Engine.Net;
using UnityEngine;


public class JigsawBundleRequest : BundleDataRequest
{
    #region Constructor
    public JigsawBundleRequest(string key, int ver, string jigsawName,
        params string[] objectKeys)
        : base(key, ver, objectKeys)
    {
        JigsawName = jigsawName;
    }
    #endregion

    #region Property
    private string JigsawName { get; set; }

    public GameObject Jigsaw
    {
        get
        {
            // Casts MainData to GameObject and searches only its direct children by name.
            Transform root = ((GameObject)MainData).transform.FindChild(JigsawName);
            return root.gameObject;
        }

    }
    #endregion

    #region Override Method
    public override IEnumerator HandleBundleData(AssetBundle bundle)
    {
        for (int i = 0; i < ObjectKeys.Length; ++i)
        {
            var req = bundle.LoadAssetAsync(ObjectKeys[i], typeof(GameObject));
            yield return req;

            // A load that yields no request is skipped, so that key gets no entry.
            if (req != null)
            {
                AddData(ResPaths(i), req.asset);
            }
        }
    }
    #endregion

}
