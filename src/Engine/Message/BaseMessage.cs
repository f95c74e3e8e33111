/*
 * Abstract MonoBehaviour base for a shown message. Initial stores the MessageData, runs
 * AwakeMessage, then starts ShowMessage as a coroutine. OnEnter or OnCancel runs the matching
 * callback, then Clear runs EndMessage and starts HideMessage.
 */
using UnityEngine;
using System.Collections;
using Engine;

namespace Engine.Message
{
    /// <summary>
    /// 原始消息
    /// </summary>
    public abstract class BaseMessage : MonoBehaviour
    {
        protected BaseMessage()
        {
        }

        public MessageData Data { get; private set; }

        public void Initial(MessageData data)
        {
            this.Data = data;
            this.AwakeMessage();
            CoroutineV2.StartCoroutine(ShowMessage());
        }

        public void Clear()
        {
            // IsSystem is read before Data is nulled because the flag is still needed after the
            // clear.
            var isSystem = this.Data.IsSystem;
            this.Data = null;
            this.EndMessage();
            CoroutineV2.StartCoroutine(HideMessage());
            if (isSystem)
            {
                MessageManager.ClearMessage();
            }
        }

        protected virtual void AwakeMessage()
        {
        }

        protected virtual IEnumerator ShowMessage()
        {
            yield break;
        }

        protected virtual void EndMessage()
        {
        }

        protected virtual IEnumerator HideMessage()
        {
            // Overrides replace this, so the GameObject is then destroyed only if the override
            // does it.
            Destroy(gameObject);
            yield break;
        }

        public virtual void OnEnter()
        {
            // The callback must run before Clear, because Clear sets Data to null.
            Data.RunCallback(MessageEventType.ENTER, null);
            Clear();
        }

        public virtual void OnCancel()
        {
            Data.RunCallback(MessageEventType.CANCEL, null);
            Clear();
        }
    }
}
