/*
 * Base for requests that gather loaded results under string keys. The key and version are fixed at
 * construction, and results go into a dictionary through AddData or the indexer. MainData reads
 * the entry stored under ResPath. Subclasses must override GetData and GetDataType, which
 * otherwise throw NotSupportedException. A new request starts with IsAsyncRes false and WeakSave
 * storage.
 */
using UnityEngine;
using Engine.Loader;
using System;
using System.Collections.Generic;

namespace Engine.Datas
{
    public abstract class BaseDataRequest
    {
        protected string _key;
        protected int _ver;
        /// <summary>
        /// Holds every result added to this request, keyed by name.
        /// </summary>
        protected IDictionary<string, object> _datas;

        public BaseDataRequest(string key, int ver)
        {
            _datas = new Dictionary<string, object>();
            _key = key;
            _ver = ver;
            IsAsyncRes = false;
            StorageType = StorageType.WeakSave;
        }

        public virtual string ResPath { get { return _key.ExRemoveExtension(); } }

        public virtual string DownloadPath { get { return _key; } }

        public virtual int Ver { get { return _ver; } }

        /// <summary>
        /// Defaults to true; subclasses may override it.
        /// </summary>
        public virtual bool IsCheckLocal { get { return true; } }

        public bool IsAsyncRes { get; set; }

        public StorageType StorageType { get; set; }

        /// <summary>
        /// Refuses duplicates: the first value stays and an error is logged. The indexer setter, by
        /// contrast, overwrites.
        /// </summary>
        public void AddData(string key, object data)
        {
            if (_datas.ContainsKey(key)) {
                DebugEx.LogError("Err!! DataResultBuf key [", key, "] already exist.");
                return;
            }

            _datas.Add(key, data);
        }

        /// <summary>
        /// Null unless a result was stored under exactly ResPath, which by default is the key with
        /// its extension removed.
        /// </summary>
        public object MainData { get { return this[ResPath]; } }

        /// <summary>
        /// A missing key reads as null rather than throwing. Setting a value adds a new entry or
        /// replaces the existing one.
        /// </summary>
        public object this[string key]
        {
            get
            {
                if (_datas.ContainsKey(key))
                {
                    return _datas[key]; 
                }

                return null;
            }
            set
            {
                if (_datas.ContainsKey(key))
                {
                    _datas[key] = value;
                }
                else
                {
                    _datas.Add(key, value);
                }
            }
        }

        public int Count { get { return _datas.Count; } }

        public virtual object GetData(LoadRequest request)
        {
            throw new NotSupportedException("[Error] the function GetData must be override.");
        }

        public virtual Type GetDataType()
        {
            throw new NotSupportedException("[Error] the function GetType must be override.");
        }
    }
}
