/*
 * Shows the user's invite code and the number of people invited, and copies the code to the system
 * clipboard.
 */
using Common.Settings;
using static Common.Settings.PBSettingsV3;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

public class InvitePanel : MonoBehaviour
{
    [Comment("我的邀請碼", CommentType.Info)]
    public Text TxMyKey;
    [Comment("邀請人數", CommentType.Info)]
    public Text TxInvitePeople;

    private bool _inputable = true;

    public void Initialized(bool inputable, string myKey, int invited)
    {
        TxMyKey.text = myKey;
        _inputable = inputable;
        // The invited count is merged into the configured message template.
        TxInvitePeople.text = PBSettingsV3.String[(int)StringSetting.INVTE_FRIEND_INVITE_COUNT].Msg.ExCombineString(invited);
    }

    /// <summary>
    /// 關閉面板
    /// </summary>
    public void OnClose()
    {
        // The panel is only hidden, so SettingPanel.OnClickInvite can show the same instance
        // again.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 複製Key
    /// </summary>
    public void OnCopyKey()
    {
        // Copies the text on screen, which Initialized set to myKey.
        GUIUtility.systemCopyBuffer = TxMyKey.text;
    }
}
