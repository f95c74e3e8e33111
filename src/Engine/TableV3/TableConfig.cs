/*
 * A settings asset for the table pipeline, loaded from Resources under its class name and cached
 * in a static field on first access. It groups the paths used for spreadsheet conversion, the
 * locations of shared files, the namespace and suffix from which generated table class names are
 * built, and the download path and batch size that TableManager uses.
 */
using Common;
using Engine.TableV3;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Engine.TableV3
{
    public class TableConfig : ScriptableObject
    {
        [Serializable]
        public class PathConfig
        {
            public string Excel; // excel位置 ( 寫資料表轉換)
            public string OutputTxt; // 輸出到json(txt) 位置 ( 寫資料表轉換)
            public string OutputBytes; // 輸出到json(bytes) 位置 ( 寫資料表轉換)
            public string OutputClass; // 輸出到struct位置 ( 寫資料表轉換)
            /// <summary>
            /// OutputPHP starts as an empty list rather than null.
            /// </summary>
            public List<string> OutputPHP = new List<string>();
        }

        [Serializable]
        public class FileConfig
        {
            public string Hash; // 雜湊表(db) 的保存位置 ( 寫資料表轉換)
            public string TableManager; // 管理所有資料表檔案路徑
            public string GameSettings; // 遊戲共用配置檔 
        }

        [Serializable]
        public class ClassConfig
        {
            /// <summary>
            /// TableManager.AddSheet combines this namespace with the camel-cased Suffix to build
            /// the generated class name for each sheet.
            /// </summary>
            public string Namaspace; // 資料表類別的名稱空間
            public string Suffix; // 資料表類別的尾碼
        }

        [Serializable]
        public class DownloadConfig
        {
            public string Path; // 資料表下載的相對路徑。
            /// <summary>
            /// TableManager uses this as the number of table downloads that run together in one
            /// batch.
            /// </summary>
            public int RequestCount; // 下載的資料表數量
        }

        private static TableConfig _instance;

        /// <summary>
        /// 實體
        /// </summary>
        public static TableConfig Instance
        {
            get
            {
                // If the asset is missing, Resources.Load returns null, nothing is cached, and
                // every later access tries to load it again.
                var instance = _instance ?? Resources.Load<TableConfig>(typeof(TableConfig).Name);
                _instance = instance;
                return instance;
            }
        }

        #region fields

        [UnityEngine.SerializeField]
        public FileConfig File;
        [UnityEngine.SerializeField]
        public PathConfig Path;
        [UnityEngine.SerializeField]
        public ClassConfig Class;
        [UnityEngine.SerializeField]
        public DownloadConfig Download;
        #endregion
    }
}
