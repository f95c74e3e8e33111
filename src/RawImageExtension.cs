/*
 * Loads textures into RawImage components through DatasManager and keeps them in a single
 * TextureStorage. That storage is created in the static constructor and sized by
 * Config.TextureStorageSize. Each set call first clears and hides the image, then calls
 * StopCoroutinesBy on it, then starts a load coroutine owned by the image. One completion callback
 * assigns the texture directly. The other assigns it fully transparent and fades it in over 0.15
 * seconds. The preload methods target the same storage as the set calls.
 */
using System;
using System.Collections;
using Engine.Datas;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public static class RawImageExtension
{

    /// <summary>
    /// Subclass that only supplies a name. Its capacity comes from the constructor argument.
    /// </summary>
    public class TextureStorage : DatasStorage
    {
        public TextureStorage(int maxStorageNum) : base(maxStorageNum)
        {
        }

        public override string Name
        {
            get
            {
                return "TextureStorage";
            }
        }
    }

    /// <summary>
    /// Every preload, load and print in this class uses this one instance.
    /// </summary>
    private static TextureStorage _texturesStorage;

    static RawImageExtension()
    {
        _texturesStorage = new TextureStorage(Config.TextureStorageSize);
    }

    /// <summary>
    /// Returns DatasManager's preload enumerator for a key and version without running it here.
    /// </summary>
    public static IEnumerator Preload(string key, int ver)
    {
        TextureDataRequest request = new TextureDataRequest(key, ver);

        return DatasManager.Preload(request, _texturesStorage);
    }

    public static void ExSetTexture(this RawImage rawImage, string key,int ver = 1, StorageType storageType = StorageType.WeakSave,
        Action callBack = null)
    {
        // Clearing and hiding first keeps the old texture from showing while the new one loads.
        // The image stays hidden if no data arrives.
        rawImage.texture = null;
        rawImage.enabled = false;

        rawImage.StopCoroutinesBy(true);

        TextureDataRequest request = new TextureDataRequest(key, ver);
        request.StorageType = storageType;

        CoroutineV2.Single(DatasManager.Load(request, _texturesStorage,
            () =>
            {
                OnComplete(rawImage, request.MainData, callBack);
            },()=>
            {
                OnCompleteWithFade(rawImage, request.MainData, callBack);
            })).Start(rawImage);
    }


    /// <summary>
    /// 提供三個引數讀取
    /// </summary>
    /// <param name="path"></param>
    /// <param name="fileName"></param>
    /// <param name="ver"></param>
    /// <returns></returns>
    public static IEnumerator Preload(string path, string fileName, int ver)
    {
        // Builds the same kind of request as ExSetTextureFromBundle, with path as the bundle name
        // and fileName as the texture name.
        BundleDataRequest request = new BundleDataRequest(path, ver, fileName);

        return DatasManager.Preload(request, _texturesStorage);
    }


    public static void ExSetTextureFromBundle(this RawImage rawImage,string path, int ver, StorageType storageType = StorageType.WeakSave, Action callBack = null)
    {
        // The extension-stripped path becomes the bundle name, and its last '/' segment becomes
        // the texture name. For example, "ui/icons/sword" gives "sword".
        string bundleName = path.ExRemoveExtension();
        string[] names = bundleName.Split(new char[] { '/' });
        // Split always returns at least one element, so this branch runs for any non-null path.
        if (names.Length > 0)
        {
            string texName = names[names.Length - 1];
            ExSetTextureFromBundle(rawImage, bundleName, ver, texName, storageType, callBack);
        }
    }

    public static void ExSetTextureFromBundle(this RawImage rawImage, string bundleName,int bundleVer, string texName, StorageType storageType = StorageType.WeakSave, Action callBack = null)
    {
        rawImage.texture = null;
        rawImage.enabled = false;

        rawImage.StopCoroutinesBy(true);

        BundleDataRequest request = new BundleDataRequest(bundleName, bundleVer, texName);
        request.StorageType = storageType;

        CoroutineV2.Single(DatasManager.Load(request, _texturesStorage,
            ()=>
            {
               OnComplete(rawImage, request.MainData, callBack);
            },()=> 
            {
                OnCompleteWithFade(rawImage, request.MainData, callBack);
            })).Start(rawImage);
    }

    private static void OnComplete(RawImage rawImage, object data, Action callBack)
    {

        // If the image was destroyed or no texture came back, nothing is assigned, the callback is
        // skipped, and the image stays hidden.
        if (rawImage != null == true && data != null == true)
        {
            rawImage.texture = (Texture)data;
            rawImage.enabled = true;
            if (callBack != null == true)
            {
                callBack();
            }
        }
    }

    private static void OnCompleteWithFade(RawImage rawImage, object data, Action callBack)
    {

        if (rawImage != null == true && data != null == true)
        {
            //防止texture 載入時閃爍
            var imgColor = rawImage.color;
            // Alpha is set to 0 before the texture is shown and tweened back only after the
            // callback runs, so the callback sees alpha 0.
            imgColor.a = 0f;
            rawImage.color = imgColor;
            var tex = (Texture)data;
            rawImage.texture = tex;
            rawImage.enabled = true;
            if (callBack != null == true)
            {
                callBack();
            }
            // The fade always ends at alpha 1, whatever alpha the image had before loading.
            rawImage.DOFade(1, 0.15f);
        }
    }

    public static void PrintStorage()
    {
        _texturesStorage.Print();
    }


}
