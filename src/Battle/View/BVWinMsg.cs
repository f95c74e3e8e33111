/*
 * Win screen controller that loads the sub-panels for the battle type and then shows them one
 * after another. Initial must run first, since it creates the list the panels are added to. Show
 * first runs CreateInfoPanel to completion and hides the bottom canvas. It then awaits each
 * panel's Show in list order and finally calls OnLeave with a Win result.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Battle.View
{
    public class BVWinMsg : BVBaseMsg
    {
        private List<BVBaseWinSubMsg> _baseInfoPanel;

        public override IEnumerator Initial()
        {
            _baseInfoPanel = new List<BVBaseWinSubMsg>();
            yield break;
        }

        public override IEnumerator Show(object[] param = null)
        {
            yield return CreateInfoPanel(param).Single().Start();

            BController.BottomCanvas.SetActive(false);
            gameObject.SetActive(true);
            for (int i = 0; i < _baseInfoPanel.Count; i++)
            {
                yield return _baseInfoPanel[i].Show().Single().Start();
            }

            BController.OnLeave(BattleResultType.Win);
        }

        private IEnumerator CreateInfoPanel(object[] param)
        {
            IList<IEnumerator> routine = new List<IEnumerator>();
            // The victory panel is always first. PVE, teach and guide battles add an award panel
            // plus optional bonus and friend panels; the two PvP types add one result panel each.
            // Any other type gets only the victory panel.
            routine.Add(AddInfoPanel("BVVictoryPanel", param));
            switch (BData.Type)
            {
                //一般戰鬥
                case BattleType.PVE:
                case BattleType.TEACH_1:
                case BattleType.TEACH_2:
                case BattleType.TEACH_3:
                case BattleType.GUIDE_TASK_1:
                case BattleType.GUIDE_TASK_2:
                    RID190Result result = (RID190Result)param[0];
                    routine.Add(AddInfoPanel("BVAwardPanel", param));
                    // The bonus panel is added only if stars or bonus items exist. The friend
                    // panel is added only with friend data and gets its own two-element param.
                    if (result.StarItemsV2 != null || result.BonusItems != null)
                    {
                        routine.Add(AddInfoPanel("BVBonusPanel", param));
                    }
                    if (result.FriendData != null)
                    {
                        routine.Add(AddInfoPanel("BVFriendPanel", new object[] { result.FriendData, result.FriendToken }));
                    }
                    break;
                case BattleType.PVP_CROSS:
                    routine.Add(AddInfoPanel("BVCrossPanel", param));
                    break;
                case BattleType.PVP_CITADEL:
                    routine.Add(AddInfoPanel("BVCitadelPanel", param));
                    break;

            }

            // Serial runs the loads in order, so the panel list matches the order the panels are
            // shown in.
            return routine.Serial();
        }

        private IEnumerator AddInfoPanel(string path, object[] param)
        {
            ResourceRequest req = Resources.LoadAsync("Battle/Msg/WinMsg/" + path, typeof(GameObject));
            yield return req;

            GameObject info = gameObject.ExAddChild((GameObject)req.asset);
            // Each panel is created inactive and initialised at once; it becomes visible later,
            // when its Show runs.
            info.SetActive(false);

            BVBaseWinSubMsg msg = info.GetComponent<BVBaseWinSubMsg>();
            msg.Initial(param);
            _baseInfoPanel.Add(msg);
        }
    }
}
