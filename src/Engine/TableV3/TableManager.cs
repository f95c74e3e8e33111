/*
 * Loads data tables and keeps them in a static dictionary from name to table. LoadTables walks
 * GameSettings.Tables and downloads each table as raw bytes or as an asset bundle, running the
 * downloads in parallel batches of TableConfig's RequestCount. Each payload is inflated, parsed as
 * JSON into a BookClient, and AddSheet maps every sheet to a generated class found by reflection,
 * fills it with converted rows and recurses into child sheets. Tables are then read by sheet name
 * through GetTable or TryGetTable.
 */
using Common;
using Engine.Loader;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace Engine.TableV3
{
    public class TableManager
    {
        private static Dictionary<string, ITable> _forms = new Dictionary<string, ITable>();
        public static int Count { get { return _forms.Count; } }
        /// <summary>
        /// UseBundle is read as each table's request is queued, so it must be set before LoadTables
        /// starts.
        /// </summary>
        public static bool UseBundle { get; set; }
        public static void Reset()
        {
            _forms.Clear();
        }

        public static Coroutine LoadTables(GameSettings gamesettings)
        {
            return CoroutineV2.Single(InnerLoadTables(gamesettings)).Start();
        }
        private static IEnumerator InnerLoadTables(GameSettings gamesettings)
        {
            var requests = new List<IEnumerator>();

            foreach (var table in gamesettings.Tables)
            {
                if (UseBundle)
                {
                    requests.Add(LoadBundle(table.Key, table.Value));
                }
                else
                {
                    requests.Add(LoadBytes(table.Key, table.Value));
                }
                // With RequestCount 4 and 10 tables, batches of 4 and 4 run inside the loop and
                // the last 2 run after it; with RequestCount 0 or less, each table runs in a batch
                // of its own.
                if (requests.Count >= TableConfig.Instance.Download.RequestCount)
                {
                    yield return CoroutineV2.Parallel(requests).Start();
                    requests.Clear();
                }
            }

            if (requests.Count > 0)
            {
                yield return CoroutineV2.Parallel(requests).Start();
            }
        }

        private static IEnumerator LoadBytes(string tableName, GameSettings.TableV3Settings tableSettings)
        {
            // "#" characters are removed from the settings key, so the key "#Item" loads
            // "<Download.Path>/Item.bytes" at that table's version.
            tableName = tableName.Replace("#", string.Empty);
            DebugEx.Log(string.Format("--讀取V3設定檔(bytes): {0} [v{1}]", tableName, tableSettings.Version));
            var req = new Engine.Loader.LoadRequest(LoadType.Download, string.Format("{0}/{1}.bytes", TableConfig.Instance.Download.Path, tableName), tableSettings.Version);
            yield return Engine.Loader.LoaderManager.AddLoadRequest(req);
            if (req.Data != null)
            {
                // Both loaders pass true, so reloading a table replaces its existing entry instead
                // of throwing.
                AddTable(req.Data.bytes, true);
            }
            else
            {
                DebugEx.LogError(string.Format("--載入V3設定檔(bytes): {0} [v{1}] 發生錯誤!", tableName, tableSettings.Version));
            }
        }

        private static IEnumerator LoadBundle(string tableName, GameSettings.TableV3Settings tableSettings)
        {
            tableName = tableName.Replace("#", string.Empty);
            DebugEx.Log(string.Format("--讀取V3設定檔(bundle): {0} [v{1}]", tableName, tableSettings.Version));
            string bundleName = LoaderManager.ChangeToBundlePath(tableName);
            var req = new Engine.Loader.LoadRequest(LoadType.Download, string.Format("{0}/{1}", TableConfig.Instance.Download.Path, bundleName), tableSettings.Version);
            yield return Engine.Loader.LoaderManager.AddLoadRequest(req);
            if (req.Data != null)
            {
                // The bundle's main asset is expected to be a TextAsset whose bytes have the same
                // compressed format as the .bytes files.
                TextAsset asset = req.Data.assetBundle.mainAsset as TextAsset;
                AddTable(asset.bytes, true);
            }
            else
            {
                DebugEx.LogError(string.Format("--載入V3設定檔(bundle): {0} [v{1}] 發生錯誤!", tableName, tableSettings.Version));
            }
        }

        /// <summary>
        /// Throws for an unknown name; use TryGetTable when the table may be absent.
        /// </summary>
        public static ITable GetTable(string name)
        {
            return _forms[name];
        }

        public static bool TryGetTable(string name, out ITable table)
        {
            return _forms.TryGetValue(name, out table);
        }

        /// <summary>
        /// The bytes are raw Deflate data, inflated in full into memory and then decoded as UTF-8
        /// JSON.
        /// </summary>
        public static void AddTable(byte[] rawBytes, bool existsOverride = false)
        {
            using (var outStream = new MemoryStream())
            {
                using (var msInflate = new MemoryStream(rawBytes))
                {
                    using (var dsInflate = new Unity.IO.Compression.DeflateStream(msInflate, Unity.IO.Compression.CompressionMode.Decompress))
                    {
                        dsInflate.CopyTo(outStream);
                    }
                }

                string rawJson = Encoding.UTF8.GetString(outStream.ToArray());
                AddTable(rawJson, true);
            }
        }

        public static void AddTable(string rawJson, bool existsOverride = false)
        {
            // The namespace is used as configured, while the suffix is camel-cased to match the
            // camel-cased class names in AddSheet.
            AddTable(rawJson, TableConfig.Instance.Class.Namaspace, TableConfig.Instance.Class.Suffix.ToCamelName(), existsOverride);
        }

        public static void AddTable(string rawJson, string nameSpace, string suffix, bool existsOverride)
        {
            if (rawJson == null) // 防止讀原始json為null 產生例外
            {
                return;
            }
            var data = Json.Parse(rawJson);
            var book = data.ConvertTo<BookClient>();

            AddSheet(book, nameSpace, suffix, existsOverride);
        }

        public static bool ContainsTable(string name)
        {
            return _forms.ContainsKey(name);
        }

        public static bool RemoveTable(string name)
        {
            return _forms.Remove(name);
        }

        private static void AddSheet(BookClientSheet sheet, string ns, string suffix, bool existsOverride, BookClientSheet parentSheet = null)
        {
            string typeName;
            if (parentSheet != null)
            {
                // A child sheet maps to a nested type: namespace "Game", parent "item", child
                // "drop" and suffix "Table" give "Game.ItemTable+DropTable".
                typeName = string.Format("{0}.{1}{2}+{3}{4}", ns, parentSheet.ClassName.ToCamelName(), suffix, sheet.ClassName.ToCamelName(), suffix);
            }
            else
            {
                typeName = string.Format("{0}.{1}{2}", ns, sheet.ClassName.ToCamelName(), suffix);
            }

            // Only the Assembly-CSharp assembly is searched; a sheet with no matching class is
            // skipped along with its rows and child sheets.
            var tt = Type.GetType(string.Format("{0},Assembly-CSharp", typeName));
            if (tt == null)
            {
                return;
            }

            UnityEngine.Debug.LogWarning("載入:" + typeName);
            var table = (ITable)Activator.CreateInstance(tt);

            string tableName;
            if (parentSheet != null)
            {
                // The dictionary key uses the raw class names joined without camel-casing, so
                // parent "item" with child "drop" is stored as "itemdrop".
                tableName = string.Format("{0}{1}", parentSheet.ClassName, sheet.ClassName);
            }
            else
            {
                tableName = sheet.ClassName;
            }

            // When existsOverride is false, a name that is already present makes Dictionary.Add
            // throw.
            if (existsOverride)
            {
                _forms.Remove(tableName);
            }
            _forms.Add(tableName, table);

            if (sheet.Rows != null && sheet.Rows.Count > 0)
            {
                // Each row converts to the Row type nested inside the table class and is added in
                // sheet order.
                var rowtt = Type.GetType(string.Format("{0}+Row,Assembly-CSharp", typeName));
                for (int i = 0, imax = sheet.Rows.Count; i < imax; i++)
                {
                    var row = sheet.Rows[i];
                    table.AddRow(row.ConvertTo(rowtt));
                }
            }

            // Only a BookClient carries child sheets; each child is passed this sheet as its
            // parent, so type and key names include only the direct parent.
            if (sheet is BookClient && ((BookClient)sheet).Sheets != null)
            {
                foreach (var s in ((BookClient)sheet).Sheets)
                {
                    AddSheet(s.Value, ns, suffix, existsOverride, sheet);
                }
            }
        }
    }
}
