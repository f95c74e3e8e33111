/*
 * Runs only when an array is found and a combo is tracked. It masks the map, plays each array
 * combo and line combo on the combo message, and stops once for BVTeachMsg2_15. It then shows the
 * combo total and runs the actions. base.UpdateView is not called.
 */
using System.Collections;
using System.Collections.Generic;
using Battle.View;
using Battle.Data;

namespace Battle
{
    public class BDTeach2_6_SelfAction : BDState_SelfAction
    {
        public override IEnumerator UpdateView()
        {
            // If either check fails, the method yields nothing and RunActions is not called
            // either.
            if (_isFindArray && _trackCombo != null)
            {
                BController.MapManager.SetMapMaskActive(true);

                yield return CoroutineV2.Single(BController.BattleMsgManager.ShowMsg(BattleMsgType.ComboMsg, null)).Start(null);

                var msg = (BVComboMsg)BController.BattleMsgManager.TryGetMsg(BattleMsgType.ComboMsg);
                // If the combo message cannot be found, all animation is skipped and only
                // RunActions runs.
                if (msg != null)
                {
                    // Each array combo holds for ComboTime times PlayTimeRate after its focus and
                    // combo animations; with 0.5 and 2 that is a 1-second pause.
                    var comboTime = BattleParam.ComboTime * BattleParam.PlayTimeRate;
                    var comboCount = 0;
                    foreach (var pair in _trackCombo.ArrayCombo)
                    {
                        // comboCount is incremented before use, so the first entry plays as combo
                        // 1.
                        var index = (int)pair.Value[0];
                        var percent = (int)pair.Value[1];
                        comboCount++;
                        yield return CoroutineV2.Serial(new IEnumerator[] {
                            BController.MapManager.PlayFocus(index),
                            msg.PlayCombo(comboCount, percent),
                            CoroutineV2.WaitTime(comboTime)
                            }).Start(null);
                    }

                    if (_trackCombo.LineCombo.Count > 0)
                    {
                        var lineCount = 0;
                        foreach (var pair in _trackCombo.LineCombo)
                        {
                            var lineIndex = (int)pair.Value[0];
                            var percent = (int)pair.Value[1];
                            lineCount++;

                            // The line's first and last map cells give the start and end
                            // positions, so each line in ComboLines must be non-empty.
                            var line = BData.Map.ComboLines[lineIndex];
                            yield return CoroutineV2.Single(msg.PlayLineCombo(lineCount,
                                BController.MapManager.BlockPanel.GetMapObj(line[0]).transform.position,
                                BController.MapManager.BlockPanel.GetMapObj(line[line.Count - 1]).transform.position,
                                percent)).Start(null);

                            // The teaching message appears only after the first line combo, and it
                            // blocks until it ends.
                            if (lineCount == 1)
                            {
                                yield return CoroutineV2.Single(BVBaseTeachMsg.Create(typeof(BVTeachMsg2_15))).Start(null);
                            }
                        }
                    }

                    yield return CoroutineV2.Single(msg.PlayComboText(_trackCombo.ArrayCombo.Count)).Start(null);
                    msg.ClearAllLine();
                }

                yield return CoroutineV2.Single(RunActions()).Start(null);
            }
        } 
    }
}
