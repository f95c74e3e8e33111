/*
 * Game settings screen. Show loads the prefab asynchronously and calls Initialize once it exists.
 * Initialize matches the music and sound knobs, the toggles and the scroll to the stored state.
 * Button handlers flip audio flags and move the matching knob, and they store the stamina toggles
 * in PlayerPrefs as "1" or "0". Other handlers open child panels, the rename dialog, the guide,
 * external links, the Facebook bind flow or the quit confirmation.
 */
using Assets.Common.Scripts.Facebook;
using Common.Settings;
using static Common.Settings.PBSettingsV3;
using Engine;
using Engine.AudioV2;
using Engine.Facebook;
using GuideBook;
using HeavyDutyInspector;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SettingPanel : MonoBehaviour
{
    /// <summary>
    /// These are the knob's local x positions for on (38) and off (-38). Initialize and both switch
    /// handlers use them to keep the knob in step with the audio flag.
    /// </summary>
    private const int SoundBtnOnX = 38;
    private const int SoundBtnOffX = -38;

    [Comment("遊戲音樂設定", CommentType.Info)]
    public Transform TransMusic;
    [Comment("遊戲音效設定", CommentType.Info)]
    public Transform TransSound;
    [Comment("序號兌換面板", CommentType.Info)]
    public ExchangePanel ExchangePanel;
    [Comment("邀請碼面板", CommentType.Info)]
    public InvitePanel InvitePanel;
    [Comment("體力全滿", CommentType.Info)]
    public Toggle IsFullStaminaToggle;
    [Comment("體力全滿", CommentType.Info)]
    public Toggle IsFullSpringToggle;
    [Comment("關卡快速掃蕩", CommentType.Info)]
    public Toggle IsBattlePassToggle;
    public ScrollRect Scroll;

    public static void Show()
    {
        var res = Resources.Load("Common/Prefab/SettingPanel/SettingPanel", typeof(GameObject)) as GameObject;
        // Initialize runs in the async callback, so it can't run before the panel has been
        // instantiated.
        MainControl.NowCanvas.ExAddChildAsync(res, go =>
        {
            var panel = go.transform.GetComponent<SettingPanel>();
            panel.Initialize();
        });
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Initialize()
    {
        TransMusic.localPosition = new Vector3(AudioManagerV2.MusicOn ? SoundBtnOnX : SoundBtnOffX, 0);
        TransSound.localPosition = new Vector3(AudioManagerV2.SoundOn ? SoundBtnOnX : SoundBtnOffX, 0);
        // The scroll is reset to the left edge after a 0.3 s delay rather than at once.
        StartCoroutine(ResetScroll());
        IsFullStaminaToggle.isOn = StaminaOnStatus;
        IsFullSpringToggle.isOn = SpringOnStatus;
        IsBattlePassToggle.isOn = GameDefine.IsBattlePass;
        // The quick-sweep toggle shows its current value but is visible only in GM mode.
        IsBattlePassToggle.gameObject.SetActive(Common.Data.PBDatas.LoginData.IsGmMode);
    }

    /// <summary>
    /// 體力是否全滿
    /// </summary>
    public static bool StaminaOnStatus
    {
        get
        {
            // The value comes from the string that OnStaminaToggle writes. For example, "1"
            // becomes 1 and then true, and "0" becomes false. A missing or empty value is treated
            // as false.
            var id = PlayerPrefs.GetString(PlayerPrefsName.StaminaOn);
            if (id.ExIsNull() || id == string.Empty)
                return false;

            return System.Convert.ToBoolean(System.Convert.ToInt16(id));
        }
    }

    /// <summary>
    /// 彈射器體力是否全滿
    /// </summary>
    public static bool SpringOnStatus
    {
        get
        {
            // This is read the same way as StaminaOnStatus, from the string that OnSpringToggle
            // writes.
            var id = PlayerPrefs.GetString(PlayerPrefsName.SpringOn);
            if (id.ExIsNull() || id == string.Empty)
                return false;

            return System.Convert.ToBoolean(System.Convert.ToInt16(id));
        }
    }

    /// <summary>
    /// 體力全滿的自動打開
    /// </summary>
    public void OnStaminaToggle(bool status)
    {
        // The flag is stored as "1" or "0" so that the status getters can parse it back through
        // Int16.
        var on = status ? "1" : "0";
        PlayerPrefs.SetString(PlayerPrefsName.StaminaOn, on);
    }

    /// <summary>
    /// 彈射器體力全滿的自動打開
    /// </summary>
    public void OnSpringToggle(bool status)
    {
        var on = status ? "1" : "0";
        PlayerPrefs.SetString(PlayerPrefsName.SpringOn, on);
    }

    public void OnBattlePassToggle(bool status)
    {
        // This only sets GameDefine.IsBattlePass in memory; unlike the stamina flags, nothing is
        // written to PlayerPrefs here.
        GameDefine.IsBattlePass = status;
    }

    private IEnumerator ResetScroll()
    {
        yield return new WaitForSeconds(0.3f);
        Scroll.horizontalNormalizedPosition = 0;
    }

    public void OnClickArrowL()
    {
        Scroll.horizontalNormalizedPosition = 0f;
    }

    public void OnClickArrowR()
    {
        Scroll.horizontalNormalizedPosition = 1;
    }

    /// <summary>
    /// 關閉
    /// </summary>
    public void OnClose()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// 點序號兌換
    /// </summary>
    public void OnClickExchange()
    {
        ExchangePanel.gameObject.SetActive(true);
    }

    /// <summary>
    /// 點邀請碼
    /// </summary>
    public void OnClickInvite()
    {
        InvitePanel.gameObject.SetActive(true);
    }

    /// <summary>
    /// 點綁定FB
    /// </summary>
    public void OnClickBindFB()
    {
        // The login platform is stored in PlayerPrefs as an int. A device login starts a Facebook
        // login, with FacebookBind handling the result.
        var platform = (LoginPlatform)PlayerPrefs.GetInt(PlayerPrefsName.Platform);
        if (platform == LoginPlatform.Device)
        {
            MainControl.Instance.ShowLoadingMask();
            FacebookManager.ExLogin(FacebookBind.OnLoginSuccessful);
        }
        else
        {
            // An account that already has an email only shows the bound message with that email.
            // Otherwise the user is asked to bind an email first, and the same message is shown in
            // the callback.
            if (FacebookManager.UserData.Email != string.Empty)
            {
                CommonMessage.createOkUI(PBSettingsV3.String[(int)StringSetting.MsgBindedFB].Msg.ExCombineString(FacebookManager.UserData.Email), null, PBSettingsV3.String[(int)StringSetting.MsgBind].Msg);
                return;
            }
            FacebookManager.AskBindEmail(_ =>
            {
                CommonMessage.createOkUI(PBSettingsV3.String[(int)StringSetting.MsgBindedFB].Msg.ExCombineString(FacebookManager.UserData.Email), null, PBSettingsV3.String[(int)StringSetting.MsgBind].Msg);
            });
        }
    }

    /// <summary>
    /// 點FB粉絲
    /// </summary>
    public void OnClickFBFans()
    {
        // Each link button opens a fixed index of the server-supplied social media list. Fewer
        // entries than the index would fail the lookup.
        Application.OpenURL(PBSettingsV3.ServerList.SocialMedia[2].Url);

    }

    /// <summary>
    /// 點巴哈
    /// </summary>
    public void OnClickBaha()
    {
        Application.OpenURL(PBSettingsV3.ServerList.SocialMedia[1].Url);
    }

    /// <summary>
    /// 點指引
    /// </summary>
    public void OnClickGuide()
    {
        // Always opens the guide book at the same page, sub-page and entry.
        GuideBookController.Show(MainPageType.BATTLE, SubPageType.Battle_Competitor, 1);
    }

    /// <summary>
    /// 點問題回報
    /// </summary>
    public void OnClickReport()
    {
        Application.OpenURL(PBSettingsV3.ServerList.SocialMedia[3].Url);
    }

    /// <summary>
    /// 點改名
    /// </summary>
    public void OnClickChangeName()
    {
        ChangeNamePanel.AddObj();
    }

    /// <summary>
    /// 點離開遊戲
    /// </summary>
    public void OnClickLeaveGame()
    {
        CommonMessage.createYesNoUI(PBSettingsV3.String[(int)StringSetting.LeaveMsg].Msg,
            _ =>
            {
                Application.Quit();
            },
            null, string.Empty, string.Empty, string.Empty);
    }

    /// <summary>
    /// 開關音樂
    /// </summary>
    public void OnSwitchMusic()
    {
        // The flag is flipped first, so the knob position below reflects the new state.
        AudioManagerV2.MusicOn = !AudioManagerV2.MusicOn;
        TransMusic.localPosition = new Vector3(AudioManagerV2.MusicOn ? SoundBtnOnX : SoundBtnOffX, 0);
    }

    /// <summary>
    /// 開關音效
    /// </summary>
    public void OnSwitchSound()
    {
        AudioManagerV2.SoundOn = !AudioManagerV2.SoundOn;
        TransSound.localPosition = new Vector3(AudioManagerV2.SoundOn ? SoundBtnOnX : SoundBtnOffX, 0);
    }
}
