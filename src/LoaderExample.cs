/*
 * A test MonoBehaviour for the loader. Start sets the download base path, initializes DatasManager
 * and subscribes OnLoadEvent, which logs each LoadEvent as JSON. The public button methods start
 * coroutines that end immediately, remove a stored entry, or switch scenes.
 */
using UnityEngine;
using System.Collections;
using Engine;
using Engine.Loader;
using Engine.Datas;
using UnityEngine.UI;

public class LoaderExample : MonoBehaviour
{
    private AssetBundle[] bundle;

    // 載入圖片 1
    public RawImage img_b;
    public RawImage img_g;
    public RawImage img_h;
    public RawImage img_m;
    public RawImage img_n;
    public RawImage img_s;

    void Start()
    {
        LoaderManager.Initialize("http://s1.assets.example:8080/USB/");
        DatasManager.Initialize(6);
        // Registered on the shared static LoadEvent callback, so every load dispatched anywhere is
        // logged by this object.
        LoadEvent.AddCallback(OnLoadEvent);
    }

    #region Load Game Setting
    public void LoadGameSetting()
    {
        CoroutineV2.StartCoroutine(OnLoadGameSetting());
    }

    private IEnumerator OnLoadGameSetting()
    {
        yield break;
    }
    #endregion

    #region Load Texture
    public void LoadTextureVer1()
    {
        CoroutineV2.StartCoroutine(OnLoadTextureVer1());
    }

    private IEnumerator OnLoadTextureVer1()
    {
        yield break;
    }

    public void LoadTextureVer2()
    {
        CoroutineV2.StartCoroutine(OnLoadTextureVer2());
    }

    private IEnumerator OnLoadTextureVer2()
    {
        yield break;
    }
    #endregion

    #region Load Text
    public void LoadText()
    {
        CoroutineV2.StartCoroutine(OnLoadText());
    }

    private IEnumerator OnLoadText()
    {
        yield break;
    }
    #endregion

    public void OnLoadEvent(LoadEvent evt)
    {
        DebugEx.Log(Json.Parse(evt));
    }

    
    public void LoadAssetBundle()
    {
        CoroutineV2.StartCoroutine(OnLoadAssetBundle());
    }

    private IEnumerator OnLoadAssetBundle()
    {
        yield break;
    }

    public void DestoryTexture()
    {
        // Removes the DatasManager storage entry with the key c0m_003.
        DatasManager.RemoveStorage("c0m_003");
    }

    public void DestoryAssetBundle()
    {
    }

    public void ChangeScene()
    {
        // Loads the next scene by name with Application.LoadLevel.
        Application.LoadLevel("Loader_Test2");
    }
}
