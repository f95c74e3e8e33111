/*
 * Static loader for game settings: LoadGameSettings downloads gamesettings.txt, and each entry in
 * its preload prefabs section sets a bundle version in StageManager for every SID registered under
 * that name in the bundle map. Initialize must run first, because it creates the two maps, which
 * the load steps index without a null check. A loading flag stops concurrent callers from starting
 * a second download. LoadSettings fills registered tables with English data in parallel batches,
 * either from encrypted text or from cached asset bundles.
 */
namespace Engine.Settings
{
    using Cyrevio.Utils;
    using Common.Settings.Tables;
    using Engine.Loader;
    using Engine.Stage;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using UnityEngine;

    public class SettingsManager
    {
        /// <summary>
        /// Maps a table name to the row object whose data a load replaces. Tables must be
        /// registered before loading, because loads only fill existing keys.
        /// </summary>
        protected static Dictionary<string, TableRowBase> _settingsMap;
        /// <summary>
        /// Maps a bundle file name to the SIDs whose bundle version is taken from that name's entry
        /// in the preload prefabs section.
        /// </summary>
        protected static Dictionary<string, SID[]> _bundleMap;
        protected static bool _isLoaded = false;
        protected static bool _isLoading = false;
        /// <summary>
        /// Largest batch of loads LoadSettings runs in parallel; Initialize defaults it to 5.
        /// </summary>
        protected static int _requestCount;

        private static bool _isEnText = false;
        public static bool IsEnText
        {
            get { return SettingsManager._isEnText; }
            set { SettingsManager._isEnText = value; }
        }

        /// <summary>
        /// Throws until Initialize has created the map.
        /// </summary>
        public static int GetSettingNumber()
        {
            return SettingsManager._settingsMap.Count;
        }

        /// <summary>
        /// Clears both flags, so the next LoadGameSettings downloads again; the maps and the data
        /// already loaded stay.
        /// </summary>
        public static void ResetSetting()
        {
            SettingsManager._isLoaded = false;
            SettingsManager._isLoading = false;
        }

        public static bool IsLoaded
        {
            get { return SettingsManager._isLoaded; }
        }

        /// <summary>
        /// Calling this again discards every registered table and bundle.
        /// </summary>
        protected static void Initialize(int requestCount = 5)
        {
            SettingsManager._settingsMap = new Dictionary<string, TableRowBase>();
            SettingsManager._bundleMap = new Dictionary<string, SID[]>();
            SettingsManager._isLoaded = false;
            SettingsManager._isLoading = false;
            SettingsManager._requestCount = requestCount;
        }

        public static Coroutine LoadGameSettings()
        {
            return CoroutineV2.StartCoroutine(SettingsManager.LoadGameSettingsRoutine());
        }

        private static IEnumerator LoadGameSettingsRoutine()
        {
            if (SettingsManager.IsLoaded)
            {
                yield break;
            }

            // A caller that arrives during another caller's load checks the flag once a frame
            // until it drops, then returns without checking whether that load succeeded.
            if (SettingsManager._isLoading)
            {
                while (SettingsManager._isLoading)
                {
                    yield return null;
                }

                yield break;
            }

            SettingsManager._isLoading = true;
            DebugEx.Log("載入gamesetting.txt");
            LoadRequest req = new LoadRequest(LoadType.Download, "gamesettings.txt");
            yield return LoaderManager.AddLoadRequest(req);
            // After a failed download _isLoaded stays false, so the next call retries; _isLoading
            // is cleared either way.
            if (req.Data != null)
            {
                Json gamesettings = req.Data.ExGetJson();
                SettingsManager.LoadBundleVersion(gamesettings);
                SettingsManager._isLoaded = true;
            }
            SettingsManager._isLoading = false;
        }

        private static IEnumerator LoadSettings(Json gameSettings)
        {
            // Keys are table file names and values are their versions.
            Json enSettings = gameSettings["preload"]["en"];
            List<IEnumerator> tempList = new List<IEnumerator>();

            foreach (string enKey in enSettings.Keys)
            {
                // Example: "item.txt" becomes "item.en"; a key with no table registered under the
                // new name is skipped.
                string enName = Path.ChangeExtension(enKey, "en");
                if (SettingsManager._settingsMap.ContainsKey(enName))
                {
                    int enVersion = enSettings[enKey].IntValue;
                    // IsEnText chooses a plain download of an encrypted text file over a cached
                    // asset bundle.
                    if (SettingsManager._isEnText)
                    {
                        tempList.Add(LoadingEN(enName, enVersion));
                    }
                    else
                    {
                        tempList.Add(LoadingENScriptable(enName, enVersion));
                    }
                }

                // With _requestCount 5 and 12 matching keys, this runs batches of 5 and 5 and then
                // the final 2 below, and each batch finishes before the next one starts.
                if (tempList.Count >= SettingsManager._requestCount)
                {
                    yield return CoroutineV2.Parallel(tempList.ToArray()).Start();
                    tempList.Clear();
                }
            }

            if (tempList.Count > 0)
            {
                yield return CoroutineV2.Parallel(tempList.ToArray()).Start();
            }
        }

        private static IEnumerator LoadingEN(string filename, int version = -1)
        {
            DebugEx.Log("--讀取設定檔:", filename, "[", version, "]");
            LoadRequest req = new LoadRequest(LoadType.Download, $"settings/{filename}", version);
            yield return LoaderManager.AddLoadRequest(req);
            if (req.Data != null)
            {
                // Indexes without checking; LoadSettings passes only names already in the map.
                SettingsManager._settingsMap[filename].SetData(req.Data.ExGetDecryptedJson());
            }
        }

        private static IEnumerator LoadingENScriptable(string filename, int version = -1)
        {
            string scriptableName = LoaderManager.ChangeToBundlePath(filename);
            DebugEx.Log("--讀取設定檔:", scriptableName, "[", version, "]");
            LoadRequest req = new LoadRequest(LoadType.CacheOrDownload, $"settings/{scriptableName}", version);
            yield return LoaderManager.AddLoadRequest(req);
            if (req.Data != null)
            {
                // The cast throws if the bundle's main asset is another type.
                SettingsScriptable settingsScriptable = (SettingsScriptable)req.Data.assetBundle.mainAsset;
                SettingsManager._settingsMap[filename].SetData(settingsScriptable.DecryptedJson);
                // Unloading with true also destroys the loaded asset, so its Json is read before
                // this line.
                req.Data.assetBundle.Unload(true);
            }
        }

        private static void LoadBundleVersion(Json gameSettings)
        {
            Json prefabs = gameSettings["preload"]["prefabs"];
            StageManager.ClearBundleVer();
            if (prefabs != null && prefabs.Count > 0)
            {
                foreach (string prefabKey in prefabs.Keys)
                {
                    SettingsManager.SetBundleVersion(prefabKey, prefabs[prefabKey].IntValue);
                }
            }
        }

        private static void SetBundleVersion(string filename, int version = 1)
        {
            DebugEx.Log("--讀取prefab版本:", filename, "[", version, "]");
            // Names with no registered SIDs are only logged.
            if (SettingsManager._bundleMap.ContainsKey(filename))
            {
                for (int i = 0; i < SettingsManager._bundleMap[filename].Length; i++)
                {
                    StageManager.SetBundleVer(SettingsManager._bundleMap[filename][i], version);
                }
            }
        }

        /// <summary>
        /// Returns null when Initialize has not run or the table is not registered, whereas
        /// GetSettingNumber throws in the first case.
        /// </summary>
        public static Json GetTableRawData(string tableName)
        {
            if (SettingsManager._settingsMap != null && SettingsManager._settingsMap.ContainsKey(tableName))
            {
                return SettingsManager._settingsMap[tableName].RawData;
            }
            return null;
        }
    }
}
