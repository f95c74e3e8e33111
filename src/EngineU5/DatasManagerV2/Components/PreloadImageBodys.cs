/*
 * Preloads all assets of every listed bundle in parallel, then calls SetImage on each IImageBody
 * among this object's children, including inactive ones.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using EngineU5.DatasManagerV2;
using EngineU5.DatasManagerV2.Core;

namespace EngineU5.DatasManagerV2.Components
{
  public class PreloadImageBodys : MonoBehaviour
  {
    public string[] urls;

    public IEnumerator PreloadAndSetImages()
    {
      // Outside play mode, or with no URLs, nothing is loaded or set.
      if (!Application.isPlaying || urls == null || urls.Length == 0) { yield break; }
      yield return CoroutineV2.Parallel(urls.Select(u => AssetMgr.LoadAssetBundle(u).LoadAllAssetsAsync()).ToArray());
      SetImages();
    }

    public void SetImages()
    {
      foreach (var ib in GetComponentsInChildren<IImageBody>(true))
      {
        ib.SetImage();
      }
    }
  }
}
