/*
 * Holds the game-wide settings parsed from a downloaded JSON file. Load clears Instance, downloads
 * the named file and converts it into a new GameSettings. Tables maps each table name to a version
 * and a load type, and TableManager reads these when it loads tables.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Engine.Loader;

namespace Engine.TableV3
{
    public class GameSettings
    {
        /// <summary>
        /// game settings 實體
        /// </summary>
        public static GameSettings Instance { get; private set; }

        [JsonName("preload")]
        public Json Preload;

        [JsonName("tablesV3")]
        public Dictionary<string, TableV3Settings> Tables;

        /// <summary>
        /// Each entry is read from a JSON array: position 0 is the version and position 1 is the
        /// load type.
        /// </summary>
        [JsonArray]
        public class TableV3Settings
        {
            [JsonName(0)]
            public int Version;

            [JsonName(1)]
            public LoadType LoadType;
        }

        /// <summary>
        /// load game settings
        /// </summary>
        public static Coroutine Load(string name)
        {
            // Instance stays null until the download finishes, and stays null if it fails, so
            // callers must wait on the returned Coroutine before reading it.
            Instance = null;
            return CoroutineV2.Single(InnerLoad(name)).Start();
        }
        private static IEnumerator InnerLoad(string name)
        {
            DebugEx.Log(string.Format("載入{0}", name));
            var req = new LoadRequest(LoadType.Download, name, -1);
            yield return Engine.Loader.LoaderManager.AddLoadRequest(req);
            if (req.Data != null)
            {
                Json json = req.Data.ExGetJson();
                Instance = json.ConvertTo<GameSettings>();
            }
        }
    }
}
