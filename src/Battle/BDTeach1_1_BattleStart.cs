/*
 * Sets up a tutorial battle start: it fixes which piece colours come next and locks piece rotation
 * and dumping, then runs the normal battle start. UpdateData queues a fixed list of seven colours
 * before calling the base data setup. UpdateView turns off rotation and dumping on the main box
 * before returning the base coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Common.Settings;
using Battle;
using Battle.Data;
using Battle.View;
using DG.Tweening;

namespace Battle
{
    public class BDTeach1_1_BattleStart : BDState_BattleStart
    {
        public override void UpdateData(Json param = null)
        {
            BData.Box.RecruitPredictShapes(new PlayerAttribute[] {
                    PlayerAttribute.Blue,
                    PlayerAttribute.Blue,
                    PlayerAttribute.Green,
                    PlayerAttribute.Blue,
                    PlayerAttribute.Red,
                    PlayerAttribute.Yellow,
                    PlayerAttribute.Yellow
                });

            // The fixed colours are queued before the base data setup runs.
            base.UpdateData(param);
        }

        public override IEnumerator UpdateView()
        {
            BController.IsShapeCanRotation = false;
            ((BVMainShapeBox)BController.ShapeManager.GetBox(BattleBoxType.Main)).IgnoreDump(true);

            return base.UpdateView();
        }
    }
}
