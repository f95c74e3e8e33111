/*
 * Keeps the login platform, account and password set by SetLoginData, a GM mode flag, and the
 * rules for skipping confirmation dialogs. One-time skips sit in an in-memory dictionary keyed by
 * CheckConfirmMethod. Per-day skips are written to PlayerPrefs as today's date string and count
 * only while that date equals today. ClearAccount deletes the saved account, password and platform
 * prefs and blanks the account and password in memory.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


namespace Common.GameDatas
{
    public class LoginData : IGameDatas
    {
        public LoginPlatform LoginPlatform { get; private set; }

        /// <summary>
        /// Gets the player account.
        /// </summary>
        /// <value>The account.</value>
        public string Account { get; private set; }

        /// <summary>
        /// Gets the account password.
        /// </summary>
        /// <value>The password.</value>
        public string Password { get; private set; }

        //是否為Gm模式
        public bool IsGmMode { get; set; }

        //是否跳過派遣確認
        public bool IsSkipOfficeSendingConfirm
        {
            // Keyed by the controller's full type name. Setting true stores today's date and
            // setting false stores an empty string, so the skip lapses once the day changes.
            get { return IsSkipByStrForEachDay(typeof(OfficeController).FullName); }
            set { PlayerPrefs.SetString(typeof(OfficeController).FullName, value == false ? string.Empty : DateTime.Today.ToString()); }
        }
        
        //是否跳過買賣黃金確認
        public bool IsSkipConfirm
        {
            get { return IsSkipByStrForEachDay(typeof(MarketController).FullName); }
            set { PlayerPrefs.SetString(typeof(MarketController).FullName, value == false ? string.Empty : DateTime.Today.ToString()); }
        }

        //是否跳過使用礦石確認
        public bool IsSkipUseConfirm { get; set; }

        //紀錄CheckConfirmMethod => bool的邏輯
        private Dictionary<CheckConfirmMethod, bool> _checks = new Dictionary<CheckConfirmMethod, bool>();


        #region Public Method

        public LoginData()
        {
            Account = string.Empty;
            Password = string.Empty;
            IsGmMode = false;
        }


        /// <summary>
        /// 回傳是否要跳過此次CheckConfirmMethod的確認
        /// </summary>
        /// <returns></returns>
        public bool IsSkipByStrForOnce(CheckConfirmMethod type)
        {
            // Skips are kept in memory only and are lost on restart. A method that was never set
            // is not skipped.
            return (_checks.ContainsKey(type) && _checks[type]);
        }

        /// <summary>
        /// 回傳是否要跳過此次CheckConfirmMethod的確認
        /// </summary>
        /// <returns></returns>
        public bool IsSkipByStrForEachDay(string msg)
        {
            // A missing or empty pref means no skip.
            string str = PlayerPrefs.GetString(msg, null);
            if (string.IsNullOrEmpty(str))
            {
                return false;
            }
            
            // The stored text is parsed with the current culture, matching how DateTime.ToString
            // wrote it. It is compared with today at midnight, so a value written today matches.
            DateTime date = Convert.ToDateTime(str);
            return (DateTime.Compare(DateTime.Today, date) == 0);
        }
        
  
        
        public void SetSkipByKeyrForEachDay(string msg, bool skip)
        {
            PlayerPrefs.SetString(msg, skip == false ? string.Empty : DateTime.Today.ToString());
        }

        /// <summary>
        /// 設定是否要再確認該項
        /// </summary>
        /// <param name="type">Type.</param>
        /// <param name="flag">If set to <c>true</c> flag.</param>
        public void SetConfirmByType(CheckConfirmType ttype, CheckConfirmMethod type, bool flag)
        {
            // OneTime goes to memory. OneDay goes to PlayerPrefs under the enum name. Any other
            // type is ignored.
            if (ttype == CheckConfirmType.OneTime)
            {
                _checks[type] = flag;
            }
            else if (ttype == CheckConfirmType.OneDay)
            {
                SetSkipByKeyrForEachDay(GetConfirmKeyByMethod(type), flag);
            }
        }

        /// <summary>
        /// 取得方法的對應是否要確認的Key
        /// </summary>
        public string GetConfirmKeyByMethod(CheckConfirmMethod type)
        {
            // Using the enum name as the key lets
            // IsSkipByStrForEachDay(GetConfirmKeyByMethod(type)) read what a OneDay setting wrote.
            return type.ToString();
        }







        public void Clear()
        {
        }

        /// <summary>
        /// Sets the login data.
        /// </summary>
        public void SetLoginData(LoginPlatform loginPlatform, string account, string password)
        {
            this.LoginPlatform = loginPlatform;
            this.Account = account;
            this.Password = password;
        }
        
        
        /// <summary>
        /// Clears the account.
        /// </summary>
        public void ClearAccount()
        {
            // LoginPlatform keeps its in-memory value; only the saved prefs are removed.
            PlayerPrefs.DeleteKey(PlayerPrefsName.Account);
            PlayerPrefs.DeleteKey(PlayerPrefsName.Password);
            PlayerPrefs.DeleteKey(PlayerPrefsName.Platform);

            Account = string.Empty;
            Password = string.Empty;
        }

        #endregion       
    }

}
