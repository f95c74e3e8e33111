/*
 * Keeps one shared asset collection per bundle path and version, and one per Resources path. Each
 * collection is created on first request, and the cached one is returned afterwards. Init must
 * finish before the overload without a version is used, so that AssetBundleVersion can supply the
 * version.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using EngineU5.DatasManagerV2.Core;
using EngineU5.DatasManagerV2.Internal;

namespace EngineU5.DatasManagerV2
{
  public static class AssetMgr
  {
    static Dictionary<string, IInternalAssetCollection> _bundleCaches = new Dictionary<string, IInternalAssetCollection>();
    static Dictionary<string, IInternalAssetCollection> _resourcesCaches = new Dictionary<string, IInternalAssetCollection>();

    public static IEnumerator Init()
    {
      yield return AssetBundleVersion.Init();
    }

    public static IAssetCollection LoadAssetBundle(string path)
    {
      return LoadAssetBundle(path, AssetBundleVersion.GetVersion(path));
    }

    public static IAssetCollection LoadAssetBundle(string path, int version)
    {
      IInternalAssetCollection asset;
      // For example, path "ui" with version 3 gives "ui?v=3", so each version of a path gets its
      // own collection.
      string key = string.Format("{0}?v={1}", path, version);
      if (!_bundleCaches.TryGetValue(key, out asset))
      {
        asset = new AssetBundleEx(path, version);
        _bundleCaches.Add(key, asset);
      }
      return asset;
    }

    public static IAssetCollection LoadResources(string path)
    {
      IInternalAssetCollection asset;
      // Resources entries are keyed by path alone, with no version.
      if (!_resourcesCaches.TryGetValue(path, out asset))
      {
        asset = new ResourcesEx(path);
        _resourcesCaches.Add(path, asset);
      }
      return asset;
    }

    public static IEnumerable<UnityEngine.Object> GetAliveAssets()
    {
      // Yields lazily, walking every bundle collection first and then every Resources collection.
      foreach (var asset in _bundleCaches.Values.SelectMany(b => b.GetAliveAssets())) { yield return asset; }
      foreach (var asset in _resourcesCaches.Values.SelectMany(r => r.GetAliveAssets())) { yield return asset; }
    }
  }
}
