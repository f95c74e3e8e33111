/*
 * Fills one team-member slot in the dispatch popup. It reuses a small card already inside
 * CardContainer or creates one, clears the card's click and long-press handlers, and shows
 * SendingLabel when TurntableData returns a non-negative index for the player's id.
 */
using Assets.Common.Scripts.Datas.UIData;
using Common.Players;
using UnityEngine;
using UnityEngine.UI;

public class OfficeSendingItem : MonoBehaviour {
    [HeavyDutyInspector.Comment("放卡片的容器", HeavyDutyInspector.CommentType.Info)]
    public GameObject CardContainer;
    [HeavyDutyInspector.Comment("派遣中的Icon", HeavyDutyInspector.CommentType.Info)]
    public GameObject SendingLabel;

    private PlayerDB Player;

    public void Show(PlayerDB player) {
        this.Player = player;
        PlayerSmallCardV2 card = CardContainer.GetComponentInChildren<PlayerSmallCardV2>();
        if (card == null) {
            card = Player.AddSmallCardObj(CardContainer).GetComponent<PlayerSmallCardV2>();
        } else {
            card.ResetUI(Player);
        }
        card.ResetClickEvent(null);
        card.ResetLongPressDownEvent(null);

        OfficeUIData officeUIData = (OfficeUIData)Common.Data.PBDatas.UIDatas.UI(SID.OfficeController);
        // A negative index from GetIndexByPid means the player is not among the dispatched ones,
        // which hides the label.
        SendingLabel.SetActive(officeUIData.TurntableData.GetIndexByPid(player.PlayerId) >= 0);
    }
}
