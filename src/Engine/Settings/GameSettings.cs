/*
 * Downloads gamesettingsV2.txt through the loader, parses it into a static Json and exposes its
 * preload stages and tables sections. Load starts the download coroutine, and callers yield on its
 * result before reading Data, Stages or Tables. IsLoaded becomes true only when the download
 * returned data, so a failed load leaves it false and the next Load tries again. Reset clears
 * both, so the next Load fetches the file again.
 */
namespace Engine.Settings
{
    using Engine.Loader;
    using System.Collections;
    using UnityEngine;

    public class GameSettings
    {
        public static Json Data { get; private set; }

        public static Json Stages
        {
            get
            {
                if (Data == null)
                {
                    return null;
                }

                return Data["preload"]["stages"];
            }
        }

        public static Json Tables
        {
            get
            {
                if (Data == null)
                {
                    return null;
                }

                return Data["preload"]["tables"];
            }
        }

        public static bool IsLoaded { get; private set; }

        public static void Reset()
        {
            GameSettings.IsLoaded = false;
            GameSettings.Data = null;
        }

        public static YieldInstruction Load()
        {
            if (GameSettings.IsLoaded)
            {
                // A coroutine that yields this null result continues on the next frame.
                return null;
            }

            return CoroutineV2.StartCoroutine(GameSettings.InnerLoad());
        }

        private static IEnumerator InnerLoad()
        {
            DebugEx.Log("載入gamesettingV2.txt");
            LoadRequest req = new LoadRequest(LoadType.Download, "gamesettingsV2.txt");
            yield return LoaderManager.AddLoadRequest(req);
            if (req.Data != null)
            {
                GameSettings.Data = req.Data.ExGetJson();
                GameSettings.IsLoaded = true;
            }
        }
    }
}
