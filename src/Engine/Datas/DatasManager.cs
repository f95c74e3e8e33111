/*
 * Static entry point that resolves texture and bundle requests through three tiers in order: the
 * shared memory storage, Unity's Resources folder for versions of 1 or less, then a web download
 * or bundle load. Initialize must run first, because the storage, the in-flight path table and the
 * bundle counter start unset. Concurrent bundle coroutines coordinate through that table and
 * counter, allowing one download per bundle path and capping both paths in flight and bundles
 * being read. Downloaded results are written back to the storage, so later requests hit the first
 * tier.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Engine.Loader;
using System;

namespace Engine.Datas
{
    public class DatasManager
    {
        private enum DataType
        {
            Texture,
            AudioClip,
            Text
        }

        /// <summary>
        /// The wait uses a strict greater-than, so a new download starts while up to six are
        /// active: with 6 in flight the seventh proceeds, and with 7 it waits.
        /// </summary>
        private const int MAX_DOWNLOAD_COUNT = 6;

        /// <summary>
        /// Also compared with greater-than, so up to four bundles can be read at once.
        /// </summary>
        private const int MAX_BUNDLE_LOAD_COUNT = 3;

        private static DatasStorage _datasStorage = null;

        /// <summary>
        /// Download paths currently being fetched or read; only the keys matter, since every value
        /// added is true.
        /// </summary>
        private static Dictionary<string, bool> _loadingPathQueue;

        private static int _loadingBundleCount;

        public static void Initialize(int maxStorageNum = 50)
        {
            _datasStorage = new DatasStorage(maxStorageNum);
            _loadingPathQueue = new Dictionary<string, bool>();

            _loadingBundleCount = 0;
        }
        public static void RemoveStorage(string key)
        {
            _datasStorage.Remove(key);
        }
        public static void ClearWeak()
        {
            _datasStorage.Clear(StorageType.WeakSave);
            // Dropping storage entries first lets Unity free objects that were kept alive only by
            // the storage.
            Resources.UnloadUnusedAssets();
        }
        public static void ClearAll()
        {
            _datasStorage.ClearAll();
            Resources.UnloadUnusedAssets();
        }
        public static object GetFromDataStorage(string key, int ver)
        {
            return _datasStorage.Load(key, ver);
        }
        public static string Bundle2Res(string bundleName, string objectKey)
        {
            // '.'--extension is not allowed when using Resources.Load
            return bundleName.ExRemoveExtension() + "/" + objectKey.ExRemoveExtension();
        }
        public static IEnumerator Preload(TextureDataRequest request)
        {
            return Preload(request, _datasStorage);
        }
        public static IEnumerator Preload(TextureDataRequest request, DatasStorage datasStorage)
        {
            return Load(request, datasStorage);
        }
        /// <summary>
        /// completeByLoadCache fires when memory or Resources filled the request. completeByLoadWeb
        /// fires after a download attempt, even if that download returned nothing.
        /// </summary>
        public static IEnumerator Load(TextureDataRequest request, DatasStorage datasStorage, System.Action completeByLoadCache = null, System.Action completeByLoadWeb = null)
        {
            string key = request.ResPath;
            int ver = request.Ver;
            object data = null;

            // Memory cache
            data = datasStorage.Load(key, ver);
            // Resources is consulted only for versions 1 or below; for example, ver 2 with a cache
            // miss goes straight to the web. Objects found in Resources go on the request but are
            // not added to storage.
            if (ver <= 1 && data == null)
            {
                // Bundle || Resource
                if (request.IsAsyncRes)
                {
                    ResourceRequest resReq = Resources.LoadAsync(key, typeof(System.Object));
                    yield return resReq;

                    if (resReq.asset != null)
                    {
                        data = resReq.asset;
                    }
                }
                else {
                    // Bundle || Resource
                    data = Resources.Load(key, typeof(System.Object));
                }
            }

            if (data != null)
            {
                request[key] = data;
            }
            if (request.Count == 0)
            {
                yield return CoroutineV2.StartCoroutine(LoadWebDataV2(request, datasStorage));
                if (completeByLoadWeb != null)
                {
                    completeByLoadWeb();
                }
            }
            else if (completeByLoadCache != null)
            {
                completeByLoadCache();
            }
        }
        public static IEnumerator Preload(BundleDataRequest request)
        {
            return Preload(request, _datasStorage);
        }
        public static IEnumerator Preload(BundleDataRequest request, DatasStorage datasStorage)
        {
            return Load(request, datasStorage);
        }
        public static IEnumerator Load(BundleDataRequest request, System.Action completeByLoadCache = null, System.Action completeByLoadBundle = null)
        {
            return Load(request, _datasStorage, completeByLoadCache, completeByLoadBundle);
        }
        /// <summary>
        /// Checks each object key in turn, like the texture path does. Any key still missing sends
        /// the whole request to the bundle loader, which extracts every key, not only the missing
        /// ones.
        /// </summary>
        public static IEnumerator Load(BundleDataRequest request, DatasStorage datasStorage, System.Action completeByLoadCache = null, System.Action completeByLoadBundle = null)
        {
            if (request.ObjectKeys == null || request.ObjectKeys.Length == 0)
            {
                yield break;
            }
            for (int i = 0; i < request.ObjectKeys.Length; i++)
            {
                string key = request.ResPaths(i);
                int ver = request.Ver;
                object data = null;

                // Memory cache
                data = datasStorage.Load(key, ver);
                if (ver <= 1 && data == null)
                {
                    // Bundle || Resource
                    if (request.IsAsyncRes)
                    {
                        ResourceRequest resReq = Resources.LoadAsync(key, typeof(System.Object));
                        yield return resReq;

                        if (resReq.asset != null)
                        {
                            data = resReq.asset;
                        }
                    }
                    else {
                        // Bundle || Resource
                        data = Resources.Load(key, typeof(System.Object));
                    }
                }

                if (data != null)
                {
                    request[key] = data;
                }
            }
            // For example, three keys with two found gives Count 2, so the bundle is loaded. An
            // empty ObjectKeys returned earlier without calling either callback.
            if (request.Count != request.ObjectKeys.Length)
            {
                yield return CoroutineV2.StartCoroutine(LoadBundleDataV2(request, datasStorage));
                if (completeByLoadBundle != null)
                {
                    completeByLoadBundle();
                }
            }
            else if (completeByLoadCache != null)
            {
                completeByLoadCache();
            }
        }
        public static IEnumerator LoadWebDataV2(TextureDataRequest request, DatasStorage datasStorage)
        {
            LoadRequest loadReq = new LoadRequest(LoadType.Download, request.DownloadPath, request.Ver);
            DebugEx.Log("Start", "[", loadReq.Type, "] Load [", loadReq.FileName, "] Ver [", loadReq.Ver, "]");
            yield return LoaderManager.AddLoadRequest(loadReq);
            System.Object data = request.GetData(loadReq);

            if (data == null)
            {
                DebugEx.LogWarning("Finish(Warning)", "[", loadReq.Type, "] Load [", loadReq.FileName, "] Ver [", loadReq.Ver, "]");
            }
            else {
                DebugEx.Log("Finish", "[", loadReq.Type, "] Load [", loadReq.FileName, "] Ver [", loadReq.Ver, "]");
                request.AddData(request.ResPath, data);
                datasStorage.Add(request.ResPath, data, request.Ver, request.StorageType);
            }
        }

        /// <summary>
        /// Every exit after registering the path removes it again, and every exit after taking a
        /// read slot releases that slot.
        /// </summary>
        public static IEnumerator LoadBundleDataV2(BundleDataRequest request, DatasStorage datasStorage)
        {
            if (request.ObjectKeys == null || request.ObjectKeys.Length == 0)
            {
                yield break;
            }
            string downloadPath = request.DownloadPath;
            bool needDownload = false;

            // Wait for previous request
            while (_loadingPathQueue.ContainsKey(downloadPath) || _loadingPathQueue.Count > MAX_DOWNLOAD_COUNT)
            {
                yield return null;
            }
            // Stops at the first key missing from storage; if all keys are found, the request is
            // satisfied without downloading.
            for (int i = 0, count = request.ObjectKeys.Length; i < count; i++)
            {
                string key = request.ResPaths(i);
                int ver = request.Ver;
                System.Object data = datasStorage.Load(key, ver);
                if (data != null)
                {
                    request[key] = data;
                }
                else {
                    needDownload = true;
                    break;
                }
            }
            if (needDownload == false)
            {
                yield break;
            }
            // ==Bundle==
            _loadingPathQueue.Add(downloadPath, true);

            LoadRequest loadReq = new LoadRequest(LoadType.CacheOrDownload, downloadPath, request.Ver);

            DebugEx.Log("Start", "[", loadReq.Type, "] Load [", loadReq.FileName, "] Ver [", loadReq.Ver, "]");

            yield return LoaderManager.AddLoadRequest(loadReq);

            DebugEx.Log("Finish", "[", loadReq.Type, "] Load [", loadReq.FileName, "] Ver [", loadReq.Ver, "]");

            if (loadReq.Data == null)
            {
                DebugEx.LogWarning("下載Bundle [", request.DownloadPath, "] 發生錯誤");
                _loadingPathQueue.Remove(downloadPath);
                yield break;
            }
            // A read slot is taken only after the download succeeds.
            while (_loadingBundleCount > MAX_BUNDLE_LOAD_COUNT)
            {
                yield return null;
            }
            _loadingBundleCount++;

            if (loadReq.Data.assetBundle == null)
            {
                DebugEx.LogWarning("讀取Bundle [", request.DownloadPath, "] 發生錯誤");
                _loadingPathQueue.Remove(downloadPath);
                _loadingBundleCount--;
                yield break;
            }
            yield return CoroutineV2.StartCoroutine(request.HandleBundleData(loadReq.Data.assetBundle));
            // Unload(false) frees the bundle while the assets already extracted stay usable for
            // storing below.
            loadReq.Data.assetBundle.Unload(false);
            _loadingPathQueue.Remove(downloadPath);
            _loadingBundleCount--;

            // With StorageType None the assets reach only the request; otherwise each non-null
            // result is cached under its path and version.
            if (request.StorageType != StorageType.None)
            {
                for (int i = 0; i < request.ObjectKeys.Length; i++)
                {
                    System.Object data = request[request.ResPaths(i)];

                    if (data != null)
                    {
                        datasStorage.Add(request.ResPaths(i), data, request.Ver, request.StorageType);
                    }
                }
            }
        }

        public static void PrintStorage()
        {
            _datasStorage.Print();
        }
    }
}
