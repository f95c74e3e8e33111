/*
 * Carries load notifications (type, file name and optional parameters) through one static
 * multicast callback that all subscribers share. DispatchEvent calls every subscriber and does
 * nothing when none are registered.
 */
using UnityEngine;
using System;

namespace Engine.Loader
{
    public class LoadEvent
    {
        /// <summary>
        /// Subscribers must call RemoveCallback, since this static delegate keeps each of them
        /// reachable.
        /// </summary>
        private static Action<LoadEvent> _callback;

        public LoadEvent(string evtType, string fileName, object[] param = null)
        {
            EvtType = evtType;
            FileName = fileName;
            Param = param;
        }

        public static void AddCallback(Action<LoadEvent> callback)
        {
            _callback += callback;
        }

        public static void RemoveCallback(Action<LoadEvent> callback)
        {
            _callback -= callback;
        }

        public static void DispatchEvent(LoadEvent data)
        {
            if (_callback != null)
                _callback(data);
        }

        [JsonName("Type")]
        public string EvtType { get; set; }
        [JsonName("File_Name")]
        public string FileName { get; set; }
        [JsonName("Param")]
        public object[] Param { get; set; }
    }
}
