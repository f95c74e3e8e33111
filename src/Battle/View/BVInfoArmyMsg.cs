/*
 * Shows an army's attack description text from its BDArmy data and makes the panel visible.
 */
using Battle.Data;
using Common.Settings;
using UnityEngine;
using UnityEngine.UI;

namespace Battle.View
{
    public class BVInfoArmyMsg : MonoBehaviour
    {
        [HeavyDutyInspector.Comment("特性描述", HeavyDutyInspector.CommentType.Info)]
        public Text UIDescribe;

        public void SetInfo(BDArmyObj obj)
        {
            UIDescribe.text = obj.BDArmy.ArmyAtkADescription;
            this.gameObject.SetActive(true);
        }
    }
}
