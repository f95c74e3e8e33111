using System;
using System.Collections.Generic;

namespace Engine.Message
{
    /// <summary>
    /// What a pop-up shows and does: ResName names its prefab, the callbacks run on its buttons.
    /// </summary>
    public abstract class MessageData
    {
        private Dictionary<MessageEventType, Action<object[]>> _callbacks = new Dictionary<MessageEventType, Action<object[]>>();

        public abstract string ResName { get; }

        /// <summary>
        /// Set by MessageManager.AddSystemMessage: the message is queued on the system layer.
        /// </summary>
        public bool IsSystem { get; set; }

        public void AddCallback(MessageEventType type, Action<object[]> callback)
        {
            Action<object[]> callbacks;
            _callbacks.TryGetValue(type, out callbacks);
            _callbacks[type] = callbacks + callback;
        }

        public void RunCallback(MessageEventType type, object[] param)
        {
            Action<object[]> callbacks;
            if (_callbacks.TryGetValue(type, out callbacks) && callbacks != null)
            {
                callbacks(param);
            }
        }
    }
}
