/*
 * Sets up a tutorial sequence of four steps, queued in order. The first step waits for the skill
 * check message to appear and then points a guide text at it. The next two steps show the
 * target-click prompt with 5 and then 1. The last step shows the use-skill prompt.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Battle.View
{
    public class BVTeachMsg1_8 : BVBaseTeachMsg
    {
        public BVTeachMsg1_8() : base()
        {
        }
        protected override void SetStep()
        {
            // This step shows nothing itself. It starts a coroutine so the guide appears only once
            // the check message exists.
            _nextStep.Enqueue(() =>
            {
                CoroutineV2.Single(WaitDumpSkillMsg()).Start();
            });

            _nextStep.Enqueue(() =>
            {
                ShowClickDumpSkillTargetMsg(5);
            });

            _nextStep.Enqueue(() =>
            {
                ShowClickDumpSkillTargetMsg(1);
            });

            _nextStep.Enqueue(() =>
            {
                ShowClickUseDumpSkillMsg();
            });
        }

        IEnumerator WaitDumpSkillMsg()
        {
            // Polls every 0.1 seconds, and always waits once before the first check. If the
            // message never appears, the loop never ends.
            do
            {
                yield return new WaitForSeconds(.1f);
            }
            while (BController.BattleMsgManager.TryGetMsg(BattleMsgType.DumpSkillCheckMsg) == null);

            // The message is fetched again after the loop. The null check skips the guide if the
            // lookup returns nothing this time.
            BVDumpSkillCheckMsg msg = (BVDumpSkillCheckMsg)BController.BattleMsgManager.TryGetMsg(BattleMsgType.DumpSkillCheckMsg);
            if (msg != null)
            {
                ShowGuideMsg(1014, new Vector3(0, 170, 0), new BVTeachObj[] { new BVTeachObj(msg.transform) }, null);
                ShowMask(false);
            }
        }

    }
}
