/*
 * Builds download URLs and starts file loads as coroutines, dispatching LoadEvent progress and
 * completion notices. Initialize sets the remote base path, and IsLocation switches to files under
 * the project's _Web_ folder. AddLoadRequest chooses between a plain download and a cached
 * download by request type, and each routine stores the result in request.Data once the WWW
 * request finishes.
 */
using UnityEngine;
using System;
using System.Collections;

namespace Engine.Loader
{
    public static class LoaderManager
    {
        public static string AndoridBundleName = "_Android.unity3d";
        public static string IOSBundleName = "_iOS.unity3d";
        public static bool IsLocation { get; set; }
        private static string _downLoadPath = string.Empty;
        public static string DownLoadPath { get { return _downLoadPath; } }

        #region CV Handler
        public static string ChangeToBundlePath(string path)
        {
            // Always appends the Android suffix; a path reduced to ui/icon becomes
            // ui/icon_Android.unity3d.
            path = path.ExRemoveExtension();
            path = path + AndoridBundleName;
            return path;
        }
        #endregion

        #region Initialize
        public static void Initialize(string path)
        {
            _downLoadPath = path;
        }
        #endregion

        #region Load Request    
        /// <summary>
        /// A type other than Download or CacheOrDownload is logged and returns null without
        /// starting a coroutine.
        /// </summary>
        public static Coroutine AddLoadRequest(LoadRequest request)
        {
            switch (request.Type)
            {
                case LoadType.Download:
                    return CoroutineV2.StartCoroutine(LoadDownload(request));
                case LoadType.CacheOrDownload:
                    return CoroutineV2.StartCoroutine(LoadFromCacheOrDownload(request));
                default:
                    DebugEx.LogError("[Error] No Def Request Type [", request.Type, "]");
                    return null;
            }
        }
        #endregion

        #region Routine
        /// <summary>
        /// 使用 WWW來下載檔案
        /// </summary>
        private static IEnumerator LoadDownload(LoadRequest request)
        {
            // A remote path is DownLoadPath plus the file name, so Initialize must run first or
            // the bare file name is used.
            string path = IsLocation ? "file:///" + Application.dataPath + "/_Web_/" + request.FileName : _downLoadPath + request.FileName;

            //ver = -1表示會強制下載，ver<>-1表示不強制下載(檢查hashver，若該檔已有Cache則用Cache的檔)
            //主要用在Asset Bundle 檔上
            if (request.Ver == -1)
                path = path + "?v=" + (DateTime.Now.Ticks / 10000000);
            else
                path = path + "?v=" + request.Ver;

            // The ?v= value is the current time in whole seconds when Ver is -1 (Ticks count 100
            // ns, so dividing by 10,000,000 gives seconds), which changes every second; otherwise
            // it is Ver itself, so Ver 3 gives ?v=3.
            var wwwReq = new WWWRequest(path);
            wwwReq.CompleteCallback += CompleteLoad;
            wwwReq.LoadingCallback += Loading;
            yield return wwwReq.Start();
            request.Data = wwwReq.Data;
        }

        /// <summary>
        /// 使用 WWW來下載檔案
        /// </summary>
        private static IEnumerator LoadFromCacheOrDownload(LoadRequest request)
        {
            // Here the version enters the query only for remote paths and is also passed to the
            // cache request; local paths get no query.
            string path = IsLocation ? "file:///" + Application.dataPath + "/_Web_/" + request.FileName : _downLoadPath + request.FileName + "?v=" + request.Ver;

            var wwwReq = new WWWLoadFromCacheOrDownloadRequest(path, request.Ver);
            wwwReq.CompleteCallback += CompleteLoad;
            wwwReq.LoadingCallback += Loading;
            yield return wwwReq.Start();
            request.Data = wwwReq.Data;
        }
        #endregion

        #region Helpers
        /// <summary>
        /// LoadEvent 相關的方法
        /// </summary>
        private static void CompleteLoad(WWWRequest request)
        {
            LoadEvent.DispatchEvent(new LoadEvent(
                evtType: LoadEventType.EVENT_TYPE_LOAD_COMPLETE,
                fileName: request.Path));
        }
        private static void Loading(WWWRequest request)
        {
            // Progress travels as the single element of Param, read from request.Data.progress.
            LoadEvent.DispatchEvent(new LoadEvent(
                evtType: LoadEventType.EVENT_TYPE_LOAD_PROGRESS,
                fileName: request.Path,
                param: new object[] { request.Data.progress }));
        }
        #endregion
    }
}
