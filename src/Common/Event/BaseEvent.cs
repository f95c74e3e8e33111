/*
 * A keyed callback registry. Each key holds one combined Action<object[]> delegate: AddCallback
 * builds it up, RemoveCallback takes it apart, and DispatchCallback invokes it with the given
 * arguments. A key is dropped when its last callback is removed, so Count is the number of keys
 * with at least one listener.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Common.Event {
    public class BaseEvent<T> {
        IDictionary<T, Action<object[]>> _callbackMap;

        public BaseEvent() {
            _callbackMap = new Dictionary<T, Action<object[]>>();
        }

        public void AddCallback(T type, Action<object[]> callback) {
            if (_callbackMap.ContainsKey(type)) {
                // Adding the same callback twice makes it run twice on each dispatch.
                _callbackMap[type] = _callbackMap[type] + callback;
            } else {
                _callbackMap.Add(type, callback);
            }
        }

        public bool CheckCallBackIsExist(T type) {
            return _callbackMap.ContainsKey(type);
        }

        public void RemoveCallback(T type, Action<object[]> callback) {
            if (_callbackMap.ContainsKey(type)) {
                // Delegate subtraction removes the last matching occurrence; a callback that was
                // never added leaves the chain unchanged.
                _callbackMap[type] = _callbackMap[type] - callback;

                if (_callbackMap[type] == null) {
                    _callbackMap.Remove(type);
                }
            }
        }

        public void RemoveAllCallbacks() {
            // Keys are copied first because RemoveCallback deletes dictionary entries during the
            // loop.
            T[] keys = _callbackMap.Keys.ToArray();

            foreach (T type in keys) {
                Delegate[] dels = _callbackMap[type].GetInvocationList();

                foreach (Delegate del in dels) {
                    RemoveCallback(type, (Action<object[]>)del);
                }
            }
        }

        public void DispatchCallback(T type, params object[] param) {
            if (_callbackMap.ContainsKey(type)) {
                // Unknown keys are ignored; if one callback throws, the callbacks after it in the
                // chain do not run.
                _callbackMap[type](param);
            }
        }

        public int Count {
            get {
                return _callbackMap.Count;
            }
        }
    }
}
