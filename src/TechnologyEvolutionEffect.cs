/*
 * Fills the evolution success effect: both containers are emptied, the previous army's doll goes
 * into PreArmyContainer and the next one's into NextArmyContainer, and the next army's name is
 * shown.
 */
using Common.Players;
using UnityEngine;
using UnityEngine.UI;

public class TechnologyEvolutionEffect : MonoBehaviour
{
    [HeavyDutyInspector.Comment("PreArmyContainer", HeavyDutyInspector.CommentType.Info)]
    public GameObject PreArmyContainer;
    [HeavyDutyInspector.Comment("NextArmyContainer", HeavyDutyInspector.CommentType.Info)]
    public GameObject NextArmyContainer;
    [HeavyDutyInspector.Comment("ArmyName", HeavyDutyInspector.CommentType.Info)]
    public Text ArmyTxt;

    /// <summary>
    /// Argument order is next, then previous; ShowSuccessEffect passes the current army first and
    /// the step before it second.
    /// </summary>
    public void Initial(PlayerArmyBase nextArmy, PlayerArmyBase preArmy)
    {
        PreArmyContainer.ExRemoveAllChildren();
        NextArmyContainer.ExRemoveAllChildren();

        preArmy.AddDollObj(PreArmyContainer);
        nextArmy.AddDollObj(NextArmyContainer);

        ArmyTxt.text = nextArmy.Name;
    }

}
