/*
 * Wraps the Facebook Unity SDK in static helpers that log in, call the Graph API, fetch profile
 * pictures and obtain the player's email. ExLogin drives a chain of SDK callbacks. It initializes
 * the SDK if needed, logs in with read permissions, and reports through the single stored
 * OnLoginFBResult delegate, with _loginFB recording whether success was already reported. Graph
 * calls go through API, which appends the server-issued long-lived token when the player is not
 * logged in through this manager. AskBindEmail reads the email; on a Graph error it logs in again,
 * fetches a new long-lived token from the game server and retries with the same stored callback.
 * Profile pictures come from FacebookPictureCache before any download starts.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using Engine.Net;
using UnityEngine.UI;

namespace Engine.Facebook
{
    public class FacebookManager
    {
        #region Variables & Properites
        /// <summary>
        /// Shared by every static method; Init resets it, so values set before Init are cleared.
        /// </summary>
        public static FBUserData UserData = new FBUserData();
        const string _tokenId = "access_token";
        private static bool _loginFB = false;
        /// <summary>
        /// Only one login callback is held; a second ExLogin before the first completes replaces
        /// it, and the earlier caller is not notified by this class.
        /// </summary>
        private static FacebookManager.OnLoginFBResult _onLoginFBResult;
        /// <summary>
        /// Kept until a result is delivered, so the re-login path started in GetEmail can call
        /// AskBindEmail again with the same callback.
        /// </summary>
        private static FacebookManager.OnEmailFBResult _onEmailFBResult;
        /// <summary>
        /// Remembered between ExLogin and the asynchronous OnInitComplete, which logs in with it
        /// once SDK init finishes.
        /// </summary>
        private static IList<string> _scope;
        private static IList<string> _defaultScope = new List<string>() { "public_profile", "email", "user_friends" };
        //登入 Facebook
        public static bool IsLogined { get { return _loginFB; } }
        // SDK 是否初始化完成
        public static bool IsInitialized { get { return FB.IsInitialized; } }
        #endregion

        #region Login/Logout
        // FB 登入
        public static void ExLogin(OnLoginFBResult onLoginFBResult, List<string> scope = null)
        {
            // The callback and scope are stored first because most paths finish later in an SDK
            // callback rather than inside this call.
            _onLoginFBResult = onLoginFBResult;
            if (scope == null)
                _scope = _defaultScope;
            else
                _scope = scope;

            // Three cases: SDK not initialized (init now, login continues in OnInitComplete),
            // initialized but logged out (log in now), or already logged in (report success at
            // once).
            if (!FB.IsInitialized)
            {
                _loginFB = false;
                Init(OnInitComplete, OnHideUnity);
            }
            else if (!FB.IsLoggedIn)
            {
                _loginFB = false;
                Login(_scope, OnLoginComplete);
            }
            else
            {
                if (!_loginFB)
                {
                    _loginFB = true;
                }
                // In the already-logged-in case the callback fires synchronously, before ExLogin
                // returns.
                _onLoginFBResult(true);
            }
        }

        /// <summary>
        /// 當 FB.Init完成時會執行此callback
        /// </summary>
        private static void OnInitComplete()
        {
            DebugEx.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
            // ExLogin clears _loginFB just before calling Init, so a session the SDK restores
            // during init normally reports success here without a login dialog.
            if (!FB.IsLoggedIn)
            {
                _loginFB = false;
                Login(_scope, OnLoginComplete);
            }
            else if (!_loginFB)
            {
                _loginFB = true;
                _onLoginFBResult(true);
            }
        }

        /// <summary>
        /// 當 FB.Init包括 Login彈出 遊戲視窗時會執行此callback
        /// </summary>
        /// <param name="isGameShown">Is game shown.</param>
        private static void OnHideUnity(bool isGameShown)
        {
            DebugEx.Log("Is game showing? " + isGameShown);
        }

        /// <summary>
        /// 將 FB.Login的結果登記下來
        /// </summary>
        /// <param name="result">Result.</param>
        private static void OnLoginComplete(ILoginResult result)
        {
            // Only a success that arrives while _loginFB is clear reports true and returns early;
            // an error, a cancellation, or a success arriving with the flag already set all fall
            // through to clear the flag and report false.
            if (result.Error != null)
                DebugEx.LogError("Error Response:\n" + result.Error);
            else if (!FB.IsLoggedIn)
                DebugEx.Log("Login cancelled by Player");
            else
            {
                if (!_loginFB)
                {
                    _loginFB = true;
                    _onLoginFBResult(true);
                    return;
                }
            }
            _loginFB = false;
            _onLoginFBResult(false);
        }

        //Init the Facebook SDK
        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            // UserData is reset before the SDK init, so a long-lived token must be set with
            // SetLongLivedToken after Init, not before.
            UserData.Initialize();
            FB.Init(onInitComplete, onHideUnity, authResponse);
        }

        //Login the Facebook SDK
        private static void Login(IEnumerable<string> scope = null, FacebookDelegate<ILoginResult> callback = null)
        {
            // Asks only for read permissions; the outcome arrives later through the callback.
            FB.LogInWithReadPermissions(scope, callback);
        }
        
        //Logout the Facebook SDK
        public static void Logout()
        {
            // Clearing the flag makes API append the long-lived token on later calls, provided one
            // is stored.
            _loginFB = false;
            FB.LogOut();
        }
        #endregion

        #region Access Token
        // 取得FB的Access Token
        public static string CurrentAccessToken
        {
            get { return AccessToken.CurrentAccessToken.TokenString; }
        }

        // 當於 FBid取得 Long-Live Access Token 時設定在 SDK 
        public static void SetLongLivedToken(string token)
        {
            UserData.LongLivedToken = token;
        }
        #endregion

        #region App ID
        // 取得遊戲的 APP ID
        public static string AppID
        {
            get { return FB.AppId; }
        }
        #endregion

        #region Graph API
        // 與 FB 互動的 API
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, Dictionary<string, string> formData = null)
        {
            // 非 FB Login，有 Facebook ID，使用 LongLivedToken，設定存取權限
            if (!IsLogined && UserData.LongLivedToken != string.Empty)
                query += "&" + _tokenId + "=" + UserData.LongLivedToken;
            // The token is joined with '&', so the query must already contain '?'; for example
            // me?fields=email becomes me?fields=email&access_token= followed by the stored token.
            DebugEx.Log("FacebookManager.API query:" + query);
            FB.API(query, method, callback, formData);
        }

        /// <summary>
        /// 取得 Facebook 大頭照
        /// </summary>
        public static void GetUserPicture(string fbid, RawImage image, int height, int width)
        {
            // A cache hit assigns the texture immediately and skips the download entirely.
            if (FacebookPictureCache.SetTextureFromFBID(fbid, image))
                return;
            // The size goes into query parameters; height 100 and width 100 give a path ending in
            // /picture?height=100&width=100.
            string path = "http://graph.facebook.com/" + fbid + "/picture?height=" + height + "&width=" + width;
            // load resource
            var request = new Loader.LoadRequest(Loader.LoadType.Download, path, -1);
            CoroutineV2.StartCoroutine(LoadUserPicture(request, path, fbid, image));
        }

        /// <summary>
        /// Coroutine that hides the image while WWWRequest downloads, loads the bytes into a new
        /// texture, caches it under the Facebook id and then shows it.
        /// </summary>
        private static IEnumerator LoadUserPicture(Loader.LoadRequest request, string path, string fbid, RawImage image)
        {
            image.enabled = false;
            Loader.WWWRequest wwwReq = new Loader.WWWRequest(path);
            yield return wwwReq.Start();

            request.Data = wwwReq.Data;
            var texture = new Texture2D(50, 50);
            request.Data.LoadImageIntoTexture(texture);
            // Caching happens before the null check, so the picture is kept for reuse even when
            // image is null.
            FacebookPictureCache.AddSmallPic(fbid, texture);

            if (image != null)
            {
                image.texture = texture;
                image.enabled = true;
            }
        }
        #endregion

        /// <summary>
        /// 要求綁定電子信箱
        /// </summary>
        public static void AskBindEmail(OnEmailFBResult onEmailFBResult)
        {
            // Stored because the result arrives later in GetEmail, possibly only after a re-login
            // and a token refresh.
            _onEmailFBResult = onEmailFBResult;
            string query = "me?fields=email";
            API(query, HttpMethod.GET, GetEmail);
        }

        /// <summary>
        /// 取得 Email
        /// </summary>
        public static void GetEmail(IGraphResult result)
        {
            // On any Graph error the email is cleared and a new login starts with
            // SuccessLoginForNewToken; _onEmailFBResult is left in place so RequestLongLivedToken
            // can repeat AskBindEmail with it.
            if (result.Error != null && result.Error != string.Empty)
            {
                UserData.Email = string.Empty;
                ExLogin(SuccessLoginForNewToken);
            }
            else
            {
                // Either outcome notifies the stored callback once and then clears it, so a later
                // Graph result cannot call it a second time.
                if (result.ResultDictionary.ContainsKey("email"))
                {
                    UserData.Email = (string)result.ResultDictionary["email"];
                    if (_onEmailFBResult != null)
                    {
                        _onEmailFBResult(true);
                        _onEmailFBResult = null;
                    }
                }
                else
                {
                    UserData.Email = string.Empty;
                    if (_onEmailFBResult != null)
                    {
                        _onEmailFBResult(false);
                        _onEmailFBResult = null;
                    }
                }
            }
        }

        /// <summary>
        /// 登入 Facebook 並取得新的 Long-Live Access Token
        /// </summary>
        private static void SuccessLoginForNewToken(bool isSuccess)
        {
            // Only a successful login goes on to request a new long-lived token; a failed login is
            // just logged.
            if (isSuccess == true)
                CoroutineV2.StartCoroutine(RequestLongLivedToken());
            else
                DebugEx.LogError("登入 Facebook 失敗");
        }

        /// <summary>
        /// 從 Server 取得 Facebook 的 Long-Live Access Token
        /// </summary>
        public static IEnumerator RequestLongLivedToken()
        {
            // Sends the SDK's current access token to the game server through NetManager and waits
            // for the reply.
            RID3Request req = new RID3Request(AccessToken.CurrentAccessToken.TokenString);
            yield return NetManager.Send(req);

            // A correct result with status 0 stores req.Result as the long-lived token and, if an
            // email request is still pending, repeats AskBindEmail; a correct result with any
            // other status does nothing.
            if (req.IsResultCorrect())
            {
                if (req.Status == 0)
                {
                    SetLongLivedToken((string)req.Result);
                    if (_onEmailFBResult != null)
                        AskBindEmail(_onEmailFBResult);
                }
            }
            else if (req.Status != 0)
            {
                // When the result is not correct and the status is non-zero, the player sees a
                // message: statuses 11, 12 and 13 each have a fixed text, and any other code, such
                // as 20, is shown with its number appended.
                string resultError = string.Empty;
                switch (req.Status)
                {
                    case 11:
                        resultError = "非 Facebook 帳號";
                        break;
                    case 12:
                        resultError = "Facebook Token 錯誤或非此遊戲帳號綁定的 Facebook 帳號";
                        break;
                    case 13:
                        resultError = "Facebook Token 取得失敗";
                        break;
                    default:
                        resultError = "不知名的錯誤代號:" + req.Status;
                        break;
                }
                CommonMessage.createOkUI(resultError);
            }
        }

        /// <summary>
        /// Sets the email directly, without a Graph request.
        /// </summary>
        public static void SetEmail(string email)
        {
            UserData.Email = email;
        }

        #region DataStructure
        public delegate void OnLoginFBResult(bool isSuccessful);
        public delegate void OnEmailFBResult(bool isSuccessful);
        /// <summary>
        /// Created with null properties; only Initialize, called from Init, sets both to empty
        /// strings.
        /// </summary>
        public class FBUserData
        {
            public string LongLivedToken { get; internal set; }        // long live FB access token
            public string Email { get; internal set; }            // bind email

            public void Initialize()
            {
                LongLivedToken = string.Empty;
                Email = string.Empty;
            }
        }

        public enum UserPicSize { 
            Small,
            Normal,
            Album,
            Large,
            Square,
        }
        #endregion
    }

    /// <summary>
    /// Keeps up to CACHE_PIC_MAX profile textures in insertion order for as long as the static
    /// instance lives; it is created lazily on first use.
    /// </summary>
    class FacebookPictureCache
    {
        #region Variables & Properites
        private const int CACHE_PIC_MAX = 25;
        private static FacebookPictureCache _instance;
        private List<PictureData> _picCacheQueue;
        public static FacebookPictureCache Instance {
            get {
                // The list is created together with the instance, so the static methods can reach
                // it through Instance without further checks.
                if (_instance == null)
                {
                    _instance = new FacebookPictureCache();
                    _instance._picCacheQueue = new List<PictureData>();
                }
                return _instance;
            }
        }

        #endregion

        #region Method
        /// <summary>
        /// 將存取 Facebook 圖片進入小圖快取
        /// </summary>
        public static void AddSmallPic(string fbid, Texture2D texture)
        {
            var list = Instance._picCacheQueue.Where(x => x.ID == fbid).ToList();
            if (list.Count() == 1)
            {
                list[0].Texture = texture;
            }
            else
            {
                Instance._picCacheQueue.Add(new PictureData(fbid, texture));
            }

            // Eviction drops index 0, the oldest inserted entry; updating an existing id keeps its
            // position, so with 25 entries a 26th new id removes the first one added, however
            // recently that one was used.
            if (Instance._picCacheQueue.Count > CACHE_PIC_MAX)
                Instance._picCacheQueue.RemoveAt(0);
        }

        /// <summary>
        /// 取得指定的快取圖片
        /// </summary>
        public static bool SetTextureFromFBID(string fbid, RawImage image)
        {
            // Matches by exact id; on a miss it returns false and leaves the image untouched.
            var list = Instance._picCacheQueue.Where(x => x.ID == fbid).ToList();
            if (list.Count() == 1)
            {
                image.texture = list[0].Texture;
                return true;
            }
            return false;
        }
        #endregion

        #region DataStructure

        // 暫存d系統的 Facebook 頭貼資訊，同一次遊戲內若有讀過的頭貼就使用快取中的頭貼 
        internal class PictureData
        {
            public PictureData(string id, Texture2D texture)
            {
                ID = id;
                Texture = texture;
            }
            public string ID { get; set; }
            public Texture2D Texture { get; set; }
        }
        #endregion
    }
}
