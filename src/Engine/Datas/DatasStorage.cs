/*
 * Count-bounded, versioned cache of loaded objects. Add stores data with a version and storage
 * type, and first evicts one entry when the cache is full. _datasKey records insertion order, so
 * eviction removes the oldest entry whose type is below StrongSave. Load returns data only when
 * the cached version is at least the one asked for. Clear removes entries by storage-type level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Engine.Loader;
using UnityEngine;

namespace Engine.Datas
{
    public class DatasStorage
    {
        /// <summary>
        /// Immutable record of a cached value, its version and its storage type.
        /// </summary>
        public class DataStruct
        {
            public DataStruct(object data, int ver, StorageType storageType = StorageType.WeakSave)
            {
                Data = data;
                Ver = ver;
                StorageType = storageType;
            }

            public object Data { get; private set; }
            public int Ver { get; private set; }
            public StorageType StorageType { get; private set; }
        }

        /// <summary>
        /// Capacity checked before each insert. It can be exceeded when every entry is StrongSave.
        /// </summary>
        int _maxStorageNum;
        /// <summary>
        /// Keys in insertion order; a re-added key moves to the end. Eviction scans this list from
        /// the front.
        /// </summary>
        IList<string> _datasKey;
        IDictionary<string, DataStruct> _datas;

        public DatasStorage(int maxStorageNum)
        {
            _maxStorageNum = maxStorageNum;
            _datasKey = new List<string>();
            _datas = new Dictionary<string, DataStruct>();
        }

        public virtual string Name { get { return "DataStorage"; } }

        /// <summary>
        /// With StorageType.Not, nothing is stored.
        /// </summary>
        public void Add(string key, object data, int ver, StorageType storageType)
        {
            switch (storageType)
            {
                case StorageType.Not:
                    break;

                case StorageType.WeakSave:
                case StorageType.StrongSave:
                    // Eviction runs before the duplicate check. Example: with capacity 2 holding A
                    // then B, re-adding A evicts A first, so the new A is stored whatever its
                    // version.
                    CheckStorageSize();
                    if (_datas.ContainsKey(key)) {
                        // An existing entry is replaced only for a higher version or a different
                        // storage type. Otherwise the old entry is kept and the call just logs.
                        if(ver > _datas[key].Ver || storageType != _datas[key].StorageType)
                        {
                            Remove(key);
                        }
                        else
                        {
                            DebugEx.Log(Name, " Add key [", key, "] already exist.");
                            return;
                        }
                    }

                    _datas.Add(key, new DataStruct(data, ver, storageType));
                    // Keeps each key once in the order list and moves it to the end.
                    if (_datasKey.Contains(key)) {
                        _datasKey.Remove(key);
                    }

                    _datasKey.Add(key);
                    DebugEx.Log(Name, " Size : ", _datas.Count, " [Add :", key, "]");
                    break;
            }
        }

        public void Remove(string key)
        {
            if(_datas.ContainsKey(key))
            {
                DebugEx.Log(Name, " Remove [", key, "] Ver [", _datas[key].Ver, "]");
                _datas.Remove(key);
                if(_datasKey.Contains(key))
                {
                    _datasKey.Remove(key);
                }
            }
        }

        /// <summary>
        /// Iterates a copy because Remove changes _datas, and changing a dictionary while
        /// enumerating it throws. Removes every entry whose type compares at or below the given
        /// level.
        /// </summary>
        public void Clear(StorageType storageType)
        {
            var cachedata = new Dictionary<string, DataStruct>(_datas);

            foreach (var item in cachedata)
            {
                if (item.Value.StorageType <= storageType)
                {
                    this.Remove(item.Key);
                }
            }
        }

        public void ClearAll()
        {
            _datas.Clear();
            _datasKey.Clear();
        }

        /// <summary>
        /// Null when the key is missing or the cached version is older. Example: with version 3
        /// cached, Load(key, 2) and Load(key, 3) return the data, while Load(key, 4) returns null.
        /// </summary>
        public object Load(string key,int ver)
        {
            object data = null;
            if (_datas.ContainsKey(key) && _datas[key].Ver >= ver) {
                data = _datas[key].Data;
            }
            return data;
        }

        /// <summary>
        /// Removes at most one entry: the first non-StrongSave key in insertion order. If every
        /// entry is StrongSave, nothing is removed.
        /// </summary>
        void CheckStorageSize()
        {
            if (_datasKey.Count >= _maxStorageNum) {
                for (int i = 0; i < _datasKey.Count; i++)
                {
                    var key = _datasKey[i];
                    if(_datas.ContainsKey(key))
                    {
                        if(_datas[key].StorageType < StorageType.StrongSave)
                        {
                            Remove(key);
                            break;
                        }
                    }
                    else
                    {
                        // A listed key with no stored entry is logged and skipped, and the scan
                        // goes on.
                        DebugEx.LogWarning(Name, " CheckStorageSize key [", key, "] is not find.");
                    }
                }
            }
        }

        /// <summary>
        /// Logs the entry count and every key in insertion order.
        /// </summary>
        public void Print()
        {
            string str = string.Empty;
            foreach (var data in _datasKey)
            {
                str += data + "\n";

            }

            DebugEx.LogWarning(Name, " Size : ", _datasKey.Count);
            DebugEx.LogWarning(Name, " : ", str);
        }

    
    }
}
