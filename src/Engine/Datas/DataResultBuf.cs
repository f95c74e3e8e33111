/*
 * Holds loaded objects by string key, keeping the first value added for each key.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Engine.Datas
{
    public class DataResultBuf
    {
        private IDictionary<string, object> _datas;

        public DataResultBuf()
        {
            _datas = new Dictionary<string, object>();
        }

        public void AddData(string key, object data)
        {
            // A duplicate key is logged and ignored, so the earlier object stays.
            if (_datas.ContainsKey(key))
            {
                DebugEx.LogError("Err!! DataResultBuf key [", key, "] already exist.");
            }
            else {
                _datas.Add(key, data);
            }
        }

        public object this[string key]
        {
            get
            {
                // A missing key gives null, the same as a key stored with a null value, so callers
                // can't tell the two apart here.
                if (_datas.ContainsKey(key))
                {
                    return _datas[key];
                }
                return null;
            }
        }

        public int Count
        {
            get
            {
                return _datas.Count;
            }
        }
    }
}
