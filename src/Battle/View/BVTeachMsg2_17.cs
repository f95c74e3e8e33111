/*
 * Dump-skill tutorial: SetStep queues four actions, the first waiting for the dump-skill check
 * message and pointing at map blocks 8 and 9, then click prompts for block 8, block 9 and using
 * the skill.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

namespace Battle.View
{
    public class BVTeachMsg2_17 : BVBaseTeachMsg
    {
        public BVTeachMsg2_17()
        {
        }

        protected override void SetStep()
        {
            _nextStep.Enqueue(() =>
            {
                // Runs as a coroutine so the step returns at once while the waiting spans frames.
                CoroutineV2.Single(WaitDumpSkillMsg()).Start();

            });
            _nextStep.Enqueue(() =>
            {
                ShowClickDumpSkillTargetMsg(8);

            });
            _nextStep.Enqueue(() =>
            {
                ShowClickDumpSkillTargetMsg(9);

            });
            _nextStep.Enqueue(() =>
            {
                ShowClickUseDumpSkillMsg();
            });
        }

        IEnumerator WaitDumpSkillMsg()
        {
            // Polls each frame until the manager holds a dump-skill check message; if none ever
            // appears it waits forever.
            do
                yield return null;
            while (BController.BattleMsgManager.TryGetMsg(BattleMsgType.DumpSkillCheckMsg) == null);
            BVDumpSkillCheckMsg msg = (BVDumpSkillCheckMsg)BController.BattleMsgManager.TryGetMsg(BattleMsgType.DumpSkillCheckMsg);
            if (msg != null)
            {
                // Map blocks may spawn after the message itself, so wait for one first.
                do
                    yield return null;
                while (msg.GetComponentInChildren<BVMapBlockObj>() == null);

                List<BVTeachObj> teachObjs = new List<BVTeachObj>();
                foreach (var blockObj in msg.GetComponentsInChildren<BVMapBlockObj>())
                {
                    // Blocks 8 and 9 match the two click steps queued next.
                    if (blockObj.Index == 8||blockObj.Index==9)
                    {
                        teachObjs.Add(new BVTeachObj(blockObj.transform, new Vector3(30f, 30f), LookHereFinger.Direction.RU));
                    }
                }
                ShowGuideMsg(1116, new Vector3(0, 170, 0), teachObjs.ToArray(),null);
                ShowMask(false);
            }


        }


    }
}
