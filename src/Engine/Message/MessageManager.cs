using System.Collections.Generic;
using UnityEngine;

namespace Engine.Message
{
    /// <summary>
    /// Builds pop-ups from the prefab named after their data (prefabPath + ResName). System
    /// messages go on the system layer one at a time, in the order they were added.
    /// </summary>
    public class MessageManager
    {
        private static GameObject _systemLayer;
        private static string _prefabPath;
        private static Queue<MessageData> _systemQueue;
        private static BaseMessage _systemMessage;

        public static void Initialize(GameObject systemLayer, string prefabPath)
        {
            _systemLayer = systemLayer;
            _prefabPath = prefabPath;
            _systemQueue = new Queue<MessageData>();
            _systemMessage = null;
        }

        /// <summary>
        /// Returns null when the prefab is missing or holds no BaseMessage.
        /// </summary>
        public static BaseMessage AddMessage(GameObject parent, MessageData data)
        {
            var prefab = Resources.Load<GameObject>(_prefabPath + data.ResName);
            if (prefab == null)
            {
                DebugEx.LogError("AddMessage : ", _prefabPath + data.ResName, " is not Resources data");
                return null;
            }
            var message = parent.ExAddChild(prefab, data.ResName).GetComponent<BaseMessage>();
            if (message == null)
            {
                DebugEx.LogError("AddMessage : ", data.ResName, " has no BaseMessage component");
                return null;
            }
            message.Initial(data);
            return message;
        }

        public static void AddSystemMessage(MessageData data)
        {
            data.IsSystem = true;
            _systemQueue.Enqueue(data);
            if (_systemMessage == null)
            {
                ShowNextSystemMessage();
            }
        }

        /// <summary>
        /// Called when the shown system message closes; the next queued one is shown.
        /// </summary>
        public static void ClearMessage()
        {
            _systemMessage = null;
            ShowNextSystemMessage();
        }

        private static void ShowNextSystemMessage()
        {
            while (_systemMessage == null && _systemQueue.Count > 0)
            {
                _systemMessage = AddMessage(_systemLayer, _systemQueue.Dequeue());
            }
        }
    }
}
