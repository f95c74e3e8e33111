// Stand-in for the Facebook SDK for Unity (FB, AccessToken and the result classes), implementing the SDK
// interfaces kept in src/Facebook/Unity. It is compiled into the game's assembly next to those interfaces.
// A plain stand-in with no network: sign-in is not rebuilt. Init succeeds; login ends cancelled with no
// token; Graph API calls end with an error. Answers arrive on the next frame, as the SDK's would.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public class AccessToken
    {
        // Nobody is ever signed in here, so there is no current token.
        public static AccessToken CurrentAccessToken { get; private set; }

        public string TokenString { get; private set; }
    }

    public static class FB
    {
        private const string NoNetwork = "no network";

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        public static string AppId { get; private set; }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            AppId = string.Empty;
            if (onInitComplete != null)
            {
                FacebookAnswers.Post(() => onInitComplete());
            }
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            if (callback != null)
            {
                FacebookAnswers.Post(() => callback(new LoginResult()));
            }
        }

        public static void LogOut()
        {
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            if (callback != null)
            {
                FacebookAnswers.Post(() => callback(new GraphResult()));
            }
        }

        private class LoginResult : ILoginResult
        {
            public string Error { get { return NoNetwork; } }
            public bool Cancelled { get { return true; } }
            public IDictionary<string, object> ResultDictionary { get { return new Dictionary<string, object>(); } }
            public string RawResult { get { return string.Empty; } }
            public AccessToken AccessToken { get { return null; } }
        }

        private class GraphResult : IGraphResult
        {
            public string Error { get { return NoNetwork; } }
            public bool Cancelled { get { return false; } }
            public IDictionary<string, object> ResultDictionary { get { return new Dictionary<string, object>(); } }
            public string RawResult { get { return string.Empty; } }
            public IList<object> ResultList { get { return new List<object>(); } }
            public Texture2D Texture { get { return null; } }
        }
    }

    /// <summary>
    /// Hidden object that hands the SDK's answers to the game's callbacks on the next frame.
    /// </summary>
    internal class FacebookAnswers : MonoBehaviour
    {
        private static FacebookAnswers _instance;

        internal static void Post(Action answer)
        {
            if (_instance == null)
            {
                var go = new GameObject("FacebookAnswers");
                go.hideFlags = HideFlags.HideAndDontSave;
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<FacebookAnswers>();
            }
            _instance.StartCoroutine(NextFrame(answer));
        }

        private static IEnumerator NextFrame(Action answer)
        {
            yield return null;
            answer();
        }
    }
}
