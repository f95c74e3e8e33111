/*
 * Shows the hero with the given id as a big portrait in the Player raw image.
 */
using UnityEngine;
using HeavyDutyInspector;
using Common.Players;

public class JigsawActivitiesAward : MonoBehaviour
{
    [Comment("角色",CommentType.Info)]
    public UnityEngine.UI.RawImage Player;
    
    public void SetData(int id)
    {
        PlayerImageMethod.AddImage(Player, id, PlayerImageSize.Big, PlayerKind.HERO);
    }
}
