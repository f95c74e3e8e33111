/*
 * Finishes linking a Facebook login to the game account. OnLoginSuccessful either shows an error
 * and reports failure, or runs the bind request alongside the action that hides the loading mask.
 * After a successful bind, the returned account, password and platform are saved, and a long-lived
 * token is stored when one is present. A Graph query for the email then decides the final result.
 * BindFinish reports true only when that query returns an id, and false on the other failure
 * branches.
 */
using UnityEngine;
using System.Collections;
using Engine;
using Engine.Net;
using Engine.Facebook;
using Facebook.Unity;

namespace Assets.Common.Scripts.Facebook {
    public class FacebookBind {
        /// <summary>
        /// Static, so subscribers stay attached across binds until they remove themselves.
        /// </summary>
        public static event FacebookBindEventHandler BindFinish;
        public static void OnLoginSuccessful(bool isSuccess) {
            if (isSuccess) {
                DebugEx.Log("Login was successful");
                // The bind coroutine and the mask-hiding action are started together through
                // CoroutineV2.Parallel.
                CoroutineV2.Parallel(BindFacebookAccount(LoginPlatform.Facebook, FacebookManager.CurrentAccessToken), CoroutineV2.Action(MainControl.Instance.HideLoadingMask)).Start();
            } else {
                CommonMessage.createOkUI(global::Common.Settings.PBSettingsV3.String[16019].Msg, null,
                    global::Common.Settings.PBSettingsV3.String[16001].Msg, string.Empty);
                // The null check skips raising the event when no one has subscribed.
                if(BindFinish != null) {
                    BindFinish(false);
                }
                MainControl.Instance.HideLoadingMask();
            }
        }

        static IEnumerator BindFacebookAccount(LoginPlatform loginPlatform, string token) {
            RID2Request req = new RID2Request(loginPlatform, token);
            // Waits for the server reply before Status and Result are read.
            yield return NetManager.Send(req);
            // If the result is not correct, nothing below runs and this method raises no
            // BindFinish.
            if (req.IsResultCorrect()) {
                if (req.Status == (int)RID2Request.StatesType.SUCCESS) {
                    if (req.Result != null) {
                        // Result layout: [0] account, [1] password, [2] optional long-lived token.
                        string account = (string)req.Result[0];
                        string password = (string)req.Result[1];
                        // Credentials and platform are written to PlayerPrefs and also set in the
                        // login data.
                        PlayerPrefs.SetString(PlayerPrefsName.Account, account);
                        PlayerPrefs.SetString(PlayerPrefsName.Password, password);
                        PlayerPrefs.SetInt(PlayerPrefsName.Platform, (int)loginPlatform);
                        global::Common.Data.PBDatas.LoginData.SetLoginData(loginPlatform, account, password);

                        string longLivedToken = string.Empty;
                        // The token is stored only when element 2 is both non-null and not a Json
                        // null.
                        if (req.Result[2] != null && !req.Result[2].ExIsNull()) {
                            longLivedToken = (string)req.Result[2];
                            FacebookManager.SetLongLivedToken(longLivedToken);
                        }

                        string query = "me?fields=email";
                        // Success is not reported here; UpdateFacebookName raises BindFinish when
                        // the Graph reply arrives.
                        FacebookManager.API(query, HttpMethod.GET, UpdateFacebookName, null);
                    } else {
                        if (BindFinish != null) {
                            BindFinish(false);
                        }

                        Debug.LogError("綁帳號 : Status = 0 但 Result = Null");
                    }
                } else {
                    string errorMsg = string.Empty;

                    // Known failure codes each map to their own string row; any other status is
                    // formatted into a generic message.
                    switch (req.Status) {
                        case (int)RID2Request.StatesType.FAILED_ALREADY_BINDED:
                        errorMsg = global::Common.Settings.PBSettingsV3.String[16022].Msg;
                        break;
                        case (int)RID2Request.StatesType.FAILED_DATA:
                        errorMsg = global::Common.Settings.PBSettingsV3.String[16023].Msg;
                        break;
                        case (int)RID2Request.StatesType.FAILED_UNDEFINED_LOGIN_PLATFORM:
                        errorMsg = global::Common.Settings.PBSettingsV3.String[16024].Msg;
                        break;
                        default:
                        errorMsg = string.Format(global::Common.Settings.PBSettingsV3.String[16025].Msg, req.Status);
                        break;
                    }
                    
                    if (BindFinish != null) {
                        BindFinish(false);
                    }
                    MainControl.ShowNetErrorMsg(errorMsg);
                }
            }
        }

        static void UpdateFacebookName(IGraphResult obj) {
            DebugEx.Log("FB name result = " + obj.ToString());
            // A reply without an id counts as failure, and a missing email field becomes an empty
            // string.
            if (obj.ResultDictionary.ContainsKey("id")) {
                string email = obj.ResultDictionary.ContainsKey("email") ? (string)obj.ResultDictionary["email"] : string.Empty;
                FacebookManager.SetEmail(email);

                CommonMessage.createOkUI(global::Common.Settings.PBSettingsV3.String[16021].Msg.ExCombineString(email), null,
                    global::Common.Settings.PBSettingsV3.String[16020].Msg, string.Empty);

                if (BindFinish != null) {
                    BindFinish(true);
                }
            } else {
                if (BindFinish != null) {
                    BindFinish(false);
                }
            }
        }
    }
}
