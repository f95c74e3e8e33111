/*
 * A static event hub per type T: AddCallback and RemoveCallback combine delegates into one
 * Action<T>, and DispatchEvent invokes it with the data.
 */
using UnityEngine;
using System;

namespace Engine.Net
{
    public class NetBaseEvent<T>
    {
        /// <summary>
        /// Each closed type, such as NetBaseEvent&lt;int&gt;, has its own separate field.
        /// </summary>
        private static Action<T> _callback;

        public NetBaseEvent()
        {
        }

        public static void AddCallback(Action<T> callback)
        {
            _callback += callback;
        }

        public static void RemoveCallback(Action<T> callback)
        {
            _callback -= callback;
        }

        public static void DispatchEvent(T data)
        {
            if (_callback != null)
            {
                _callback(data);
            }
        }
    }
}
