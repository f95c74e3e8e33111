/*
 * Fills the PvP result card shared by two modes and picks which of its two panels is visible. Each
 * Set method expects param[0] to hold its mode's result object. It writes the battle name and
 * stats into the shared Text fields, then shows its own panel and hides the other. Create only
 * loads the card prefab and attaches it under a parent, so the caller must then call one Set
 * method.
 */
using Battle.Data;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

namespace Battle.View
{
    public partial class BVPVPResultMsg : MonoBehaviour
    {
        [Comment("天梯面板", CommentType.Info)]
        public GameObject UICrossPanel;

        [Comment("切磋面板", CommentType.Info)]
        public GameObject UICitadelPanel;

        [Comment("名子", CommentType.Info)]
        public Text UIName;

        [Comment("戰鬥分數", CommentType.Info)]
        public Text UIScore;

        [Comment("殺死敵人數量", CommentType.Info)]
        public Text UIKillMonsterNum;

        [Comment("使用回合", CommentType.Info)]
        public Text UIRound;

        [Comment("剩餘兵力", CommentType.Info)]
        public Text UIRemainHp;

        public void SetCrossInfo(object[] param)
        {
            RID191Result result = (RID191Result)param[0];
            UIName.text = BattleDataV2.Instance.Info.BattleName;
            UIScore.text = result.Score.ToString();
            UIKillMonsterNum.text = result.KillMonsterNum.ToString();
            UIRound.text = result.RoundNum.ToString();
            // RemainHp is printed as-is with a percent sign, so a value of 75 shows as 75%.
            UIRemainHp.text = result.RemainHp + "%";

            UICrossPanel.SetActive(true);
            UICitadelPanel.SetActive(false);
        }

        public void SetCitadelInfo(object[] param)
        {
            RID193Result result = (RID193Result)param[0];
            UIName.text = BattleDataV2.Instance.Info.BattleName;
            // UIScore is not written in this mode, so it keeps whatever the prefab holds.
            UIKillMonsterNum.text = result.KillMonsterNum.ToString();
            UIRound.text = result.RoundNum.ToString();
            UIRemainHp.text = result.RemainHp + "%";

            UICrossPanel.SetActive(false);
            UICitadelPanel.SetActive(true);
        }

        public static BVPVPResultMsg Create(GameObject parent)
        {
            GameObject prefab = Resources.Load("Battle/Msg/WinMsg/BVPVPResultMsg", typeof(GameObject)) as GameObject;
            return parent.ExAddChild(prefab).GetComponent<BVPVPResultMsg>();

        }
    }
}
