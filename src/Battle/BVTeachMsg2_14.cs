/*
 * Walks through using the skill of player team 5. A guide points at that hero on the map and at
 * its team, then a click prompt opens the team's skill. The last step waits for the main-skill
 * check message and then prompts a click on its use button. That step chains no OnNext itself; the
 * final click prompt's callback does, and with the queue empty this ends the run.
 */
using System;
using System.Collections;
using Battle.Data;
using System.Collections.Generic;

namespace Battle
{
    namespace View
    {
        public class BVTeachMsg2_14 : BVBaseTeachMsg
        {
            protected override void SetStep()
            {
                // Captured by all three steps and used both as a hero-index key and as an index
                // into PlayerTeams.
                int order = 5;

                _nextStep.Enqueue(() =>
                    {
                        List<BVTeachObj> objs = new List<BVTeachObj>();
                        // The map pointer is added only when hero 5 has a map index and the player
                        // panel holds an object there; the team pointer is always added.
                        if (BData.Map.AllHeroIndex.ContainsKey(order))
                        {
                            BVMapPlayerObj player = BController.MapManager.PlayerPanel.GetMapObj(BData.Map.AllHeroIndex[order]);
                            if (player != null)
                                objs.Add(new BVTeachObj(player.transform, new UnityEngine.Vector3(-25f, -25f, 0), LookHereFinger.Direction.RD));
                        }
                        objs.Add(new BVTeachObj(BController.PlayManager.PlayerTeams[order].transform, new UnityEngine.Vector3(-25f, 25f, 0), LookHereFinger.Direction.LU));
                        ShowGuideMsg(1112, new UnityEngine.Vector3(0, 170f), objs.ToArray());
                    });

                _nextStep.Enqueue(() =>
                    {
                        BVPlayerTeam team = BController.PlayManager.PlayerTeams[order];
                        // With no team, nothing is shown and OnNext is not called.
                        if (team != null)
                        {
                            ShowClickHereMsg(team.gameObject, () =>
                                {
                                    team.OnOpenSkill();
                                });
                        }
                    });

                _nextStep.Enqueue(() =>
                    {
                        CoroutineV2.Single(WaitMainSkillMsg()).Start();
                    });
            }

            IEnumerator WaitMainSkillMsg()
            {
                // Checks once per frame, and always waits at least one frame even if the message
                // is already open.
                do
                    yield return null;
                while (BController.BattleMsgManager.GetComponentInChildren<BVMainSkillCheckMsg>() == null);
                // Pauses 0.25 s before prompting; the message is looked up again afterwards and
                // skipped if it closed during the pause.
                yield return new UnityEngine.WaitForSeconds(0.25f);
                BVMainSkillCheckMsg msg = BController.BattleMsgManager.GetComponentInChildren<BVMainSkillCheckMsg>();


                if (msg != null)
                {
                    ShowClickHereMsg(msg.UseBtn.gameObject, () =>
                        {
                            msg.OnUse();
                        });
                }
            }
        }
    }
}
