/*
 * Defeat screen. Initial asynchronously loads a lose info panel prefab chosen by battle type and
 * attaches it under LoseInfo. Show plays the defeat music and fills that panel. It then spawns the
 * defeat animation and, after 0.8 seconds, moves the title up and reveals LoseInfo. Hide destroys
 * the whole screen.
 */
using UnityEngine;
using System.Collections;
using Common.Settings;


namespace Battle.View
{
    public class BVLoseMsg : BVBaseMsg
    {
        [HeavyDutyInspector.Comment("戰敗動畫", HeavyDutyInspector.CommentType.Info)]
        public GameObject SoruceLoseAnimator;
        [HeavyDutyInspector.Comment("戰敗資訊", HeavyDutyInspector.CommentType.Info)]
        public GameObject LoseInfo;

        private BVBaseInfoMsg _baseInfoPanel;

        public override System.Collections.IEnumerator Initial()
        {
            return CreateInfoPanel();
        }

        public override System.Collections.IEnumerator Show(object[] param = null)
        {
            Common.Audio.PBAudio.Play(AudioID.BG_ResultLose);
            // LoseInfo stays hidden until the title has moved up.
            LoseInfo.SetActive(false);

            // Null when the battle type has no lose panel.
            if (_baseInfoPanel != null)
                _baseInfoPanel.Show(param);

            gameObject.SetActive(true);

            // Each call adds a fresh animation instance as a child.
            var vObj = gameObject.ExAddChild(SoruceLoseAnimator);
            yield return new WaitForSeconds(0.8f);
            // The spawned prefab must contain a child named LoseTitle carrying an Animator.
            var animator = vObj.transform.ExBindComponent<Animator>("LoseTitle");
            animator.Play("BattleLose_MoveUp");
            LoseInfo.SetActive(true);
        }

        public override System.Collections.IEnumerator Hide(object[] param = null)
        {
            // The screen is destroyed rather than deactivated, so it cannot be shown again.
            Destroy(gameObject);
            yield break;
        }

        private IEnumerator CreateInfoPanel()
        {
            ResourceRequest req = null;

            // Any battle type not listed leaves req null, so no panel is created.
            switch (BData.Type)
            {
                case BattleType.PVE:
                case BattleType.TEACH_1:
                case BattleType.TEACH_2:
                case BattleType.TEACH_3:
                case BattleType.GUIDE_TASK_1:
                case BattleType.GUIDE_TASK_2:
                    req = Resources.LoadAsync("Battle/Msg/LoseMsg/BVPVELosePanel", typeof(GameObject));
                    // The load must finish before its asset is read below.
                    yield return req;
                    break;
                case BattleType.PVP_CROSS:
                    req = Resources.LoadAsync("Battle/Msg/LoseMsg/BVPVPCrossLosePanel", typeof(GameObject));
                    yield return req;
                    break;
                case BattleType.PVP_CITADEL:
                    req = Resources.LoadAsync("Battle/Msg/LoseMsg/BVPVPCitadelLosePanel", typeof(GameObject));
                    yield return req;
                    break;
            }

            if (req != null)
            {
                var info = LoseInfo.ExAddChild((GameObject)req.asset);
                _baseInfoPanel = info.GetComponent<BVBaseInfoMsg>();
                _baseInfoPanel.Initial();
            }
        }
    }
}
