/*
 * Confirmation dialog for the user's dump skill. Show loads that skill with the user object, sets
 * up targets and the Use button. The Cancel and Use handlers hide the dialog before running the
 * matching controller step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Battle.View
{
    public class BVDumpSkillCheckMsg : BVBaseSkillCheckMsg
    {
        [HeavyDutyInspector.Comment("放棄鈕", HeavyDutyInspector.CommentType.Info)]
        public Button GiveUpBtn;

        public override IEnumerator Show(object[] param = null)
        {
            ResetData(BData.User.UserObj.User.DumpSkillId, BData.User.UserObj);
            InitialTarget();
            SetInfo();
            this.gameObject.SetActive(true);
            yield break;
        }
        private void SetInfo()
        {
            // Use is enabled only when _actives is non-empty and _maxSelectNum is not above zero.
            if (_actives.Count == 0)
            {
                DebugEx.LogError("不該有不能發動的時候");
                UseBtn.interactable = false;
            }
            else if (_maxSelectNum > 0)
            {
                UseBtn.interactable = false;
            }
            else
            {
                UseBtn.interactable = true;
            }
            InitialSkillText();
        }
        public void OnCancel()
        {
            // Serial runs Hide to completion before the controller coroutine starts.
            CoroutineV2.Serial(
                Hide(),
                BController.RunCancelDumpSkill()
                ).Start();
        }
        public void OnUse()
        {
            CoroutineV2.Serial(
                Hide(),
                BController.RunEnterDumpSkill(_selectTargets)
                ).Start();
        }
    }
}
