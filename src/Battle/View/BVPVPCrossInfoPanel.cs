/*
 * Battle info panel for PVP battles. Initial writes the battle name, and each Show totals the
 * enemy stats for the current step.
 */
using UnityEngine;
using Battle.Data;
using UnityEngine.UI;

namespace Battle.View
{
    public class BVPVPCrossInfoPanel : BVBaseInfoMsg
    {
        [HeavyDutyInspector.Comment("關卡名稱", HeavyDutyInspector.CommentType.Info)]
        public Text UIBattleName;
        [HeavyDutyInspector.Comment("血量", HeavyDutyInspector.CommentType.Info)]
        public Text UIHp;
        [HeavyDutyInspector.Comment("攻擊", HeavyDutyInspector.CommentType.Info)]
        public Text UIAtk;
        [HeavyDutyInspector.Comment("防禦", HeavyDutyInspector.CommentType.Info)]
        public Text UIDef;

        public override void Initial()
        {
            UIBattleName.text = BData.Info.BattleName;
        }

        public override void Show(object[] param = null)
        {
            var hp = 0;
            var atk = 0;
            var def = 0;

            var step = BData.Steps.GetNowData();
            // Sums over every monster in the current step. HP uses GetBaseAbility while attack and
            // defence use GetAbility; for example, monsters with HP 100 and 250 show 350.
            foreach (var monster in step.Monsters)
            {
                hp += monster.GetBaseAbility(PlayerAbility.Hp);
                atk += monster.GetAbility(PlayerAbility.Atk);
                def += monster.GetAbility(PlayerAbility.Def);
            }

            UIHp.text = hp.ToString();
            UIAtk.text = atk.ToString();
            UIDef.text = def.ToString();

        }

 
    }
}
