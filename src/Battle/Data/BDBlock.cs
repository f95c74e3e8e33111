/*
 * Holds the objects placed on one map cell, keyed by their exact runtime type, so a cell carries
 * at most one object of each concrete class. Objects enter through AddObj, which subclasses may
 * override to react to additions. They leave one at a time through RemoveMapObj, which does not
 * call OnDestroy, or all together through RemoveAllMapObj, which calls OnDestroy on each before
 * clearing. Generic lookups go through the Type overloads, so they match only the exact registered
 * type, never a base class. Shared battle state is reached through the BattleDataV2 singleton.
 */
using System;
using System.Collections.Generic;
using UniLinq;
using UnityEngine;

namespace Battle.Data
{
    /// <summary>戰鬥內的數據</summary>
    public abstract class BDBlock
    {
        /// <summary>
        /// Keyed by obj.GetType(), so a subclass instance is stored under its own type and is not
        /// found by asking for its base type.
        /// </summary>
        protected Dictionary<Type, BDMapBaseObj> _objs;

        public BDBlock()
        {
            _objs = new Dictionary<Type, BDMapBaseObj>();
        }

        /// <summary>取得數據體</summary>
        public BattleDataV2 BData
        {
            get { return BattleDataV2.Instance; }
        }

        /// <summary>取得地圖塊上的所有物件數量</summary>
        public int ObjCount()
        {
            return _objs.Count;
        }

        /// <summary>取得地圖塊上的所有物件列表</summary>
        public List<BDMapBaseObj> GetAllObjs()
        {
            // Builds a new list on every call, so changing the returned list does not change what
            // the block holds.
            return _objs.Values.ToList();
        }

        /// <summary>加入物件們到地圖塊上</summary>
        public void AddObjs(List<BDMapBaseObj> objs)
        {
            for (int i = 0, imax = objs.Count; i < imax; i++)
            {
                AddObj(objs[i]);
            }
        }

        /// <summary>加入物件到地圖塊上</summary>
        /// <exception cref="NotSupportedException"/>
        public virtual void AddObj(BDMapBaseObj obj)
        {
            // A null object is skipped without error.
            if (obj == null) return;
            var type = obj.GetType();
            // Only one object per concrete type is allowed. Adding a second, such as two attribute
            // objects, throws NotSupportedException and leaves the first one in place.
            if (!_objs.ContainsKey(type))
            { _objs.Add(type, obj); }
            else { throw new NotSupportedException("這個位置已經有物件 : " + type.ToString()); }
        }

        /// <summary>從地圖塊上移除物件</summary>
        public T RemoveMapObj<T>() where T : BDMapBaseObj
        {
            var type = typeof(T);
            // The key is typeof(T), so only an object registered under exactly T is removed and
            // returned.
            return RemoveMapObj(type) as T;
        }

        /// <summary>從地圖塊上移除物件</summary>
        public BDMapBaseObj RemoveMapObj(Type type)
        {
            var remove = GetMapObj(type);
            // The removed object is handed back without OnDestroy being called, so the caller owns
            // its cleanup. When no object of that type is present, the method returns null and
            // changes nothing.
            if (remove != null) { _objs.Remove(type); return remove; }
            return null;
        }

        /// <summary>把地圖塊上的所有物件移除</summary>
        public void RemoveAllMapObj()
        {
            // OnDestroy runs on every object before the dictionary is emptied, so each object is
            // still registered on the block during its own teardown.
            foreach (var item in _objs)
            { item.Value.OnDestroy(); }
            _objs.Clear();
        }

        /// <summary>取得地圖塊上指定的物件</summary>
        public T GetMapObj<T>() where T : BDMapBaseObj
        {
            var type = typeof(T);
            return GetMapObj(type) as T;
        }

        /// <summary>取得地圖塊上指定的物件</summary>
        public BDMapBaseObj GetMapObj(Type type)
        {
            if (_objs.ContainsKey(type))
            { return _objs[type]; }
            return null;
        }

        public override string ToString()
        {
            // Each object's ToString is followed by a space, so a cell holding a player and an
            // attribute prints two bracketed tags with a trailing space. An empty cell gives an
            // empty string.
            string v = string.Empty;
            foreach (var item in _objs)
            { v += item.Value.ToString() + " "; }
            return v;
        }
    }
}
