/*
 * Runs one UnityEngine WWW download inside a coroutine started through CoroutineV2, moving State
 * from Ready to Run and then to Complete or Error. Run builds the WWW through the virtual
 * StartWWW, so a subclass can change how the request is made, and then polls isDone once per
 * frame.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Engine.Loader
{
    /// <summary>
    /// Runs one WWW. LoadingCallback fires every frame until it is done, then CompleteCallback, or
    /// FailCallback with Data set back to null.
    /// </summary>
    public class WWWRequest
    {
        public WWWRequest(string path, object[] param = null)
        {
            Path = path;
            Param = param;
            State = WWWRequestState.Ready;
        }

        public event Action<WWWRequest> CompleteCallback;
        public event Action<WWWRequest> FailCallback;
        public event Action<WWWRequest> LoadingCallback;

        public string Path { get; private set; }

        public object[] Param { get; private set; }

        public WWWRequestState State { get; private set; }

        public WWW Data { get; protected set; }

        public Coroutine Start()
        {
            return CoroutineV2.StartCoroutine(Run());
        }

        protected virtual void StartWWW()
        {
            // Run reads Data.isDone right after this call, so an override must set Data.
            Data = new WWW(Path);
        }

        private IEnumerator Run()
        {
            State = WWWRequestState.Run;
            StartWWW();
            // When Data is already done at this point, LoadingCallback never fires.
            while (!Data.isDone)
            {
                if (LoadingCallback != null)
                {
                    LoadingCallback(this);
                }
                yield return null;
            }

            // A null or empty error counts as success, so Complete is reached even when the body
            // is empty.
            if (string.IsNullOrEmpty(Data.error))
            {
                State = WWWRequestState.Complete;
                if (CompleteCallback != null)
                {
                    CompleteCallback(this);
                }
            }
            else
            {
                State = WWWRequestState.Error;
                DebugEx.LogWarning("WWWRequest [", Path, "] error : ", Data.error);
                // Cleared before FailCallback runs, so callers such as NetWebControl treat a null
                // Data as a failed request.
                Data = null;
                if (FailCallback != null)
                {
                    FailCallback(this);
                }
            }
        }
    }
}
