/*
 * Two-step tutorial message queued into _nextStep. The first step highlights the combo line with a
 * finger, along with the link content. The second shows a text with a five-lines guide prefab,
 * which that step's callback removes.
 */
using Battle.Data;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Battle.View
{
    public class BVTeachMsg2_15 : BVBaseTeachMsg
    {
        private GameObject _fiveLineMsg;

        public BVTeachMsg2_15()
        {

        }

        protected override void SetStep()
        {
            _nextStep.Enqueue(() =>
            {
                List<BVTeachObj> objs = new List<BVTeachObj>();
                BVComboMsg comboMsg = (BVComboMsg)BController.BattleMsgManager.TryGetMsg(BattleMsgType.ComboMsg);
                // If the combo message or its line is missing, the guide still shows but
                // highlights nothing.
                if (comboMsg != null)
                {
                    if (comboMsg.TryGetLine() != null)
                    {
                        objs.Add(new BVTeachObj(comboMsg.TryGetLine().transform, new Vector3(-25, 25), LookHereFinger.Direction.LU));
                        objs.Add(new BVTeachObj(comboMsg.LinkContent.transform));
                    }
                }
                ShowGuideMsg(1113, new Vector3(0, -40), objs.ToArray(), null);
            });
            _nextStep.Enqueue(() =>
            {
                ShowGuideMsg(1114, new Vector3(0, -40), new BVTeachObj[] { }, () =>
                {
                    // The null check and reset keep the callback harmless if it runs more than
                    // once.
                    if (_fiveLineMsg != null)
                    {
                        UnityEngine.Object.Destroy(_fiveLineMsg);
                        _fiveLineMsg = null;
                    }
                });

                // Created after ShowGuideMsg and parented to this message object rather than to
                // the guide panel.
                GameObject go = Resources.Load("prefabs/Guide/FiveLinesGuideMessage", typeof(GameObject)) as GameObject;
                _fiveLineMsg = gameObject.ExAddChild(go);
                _fiveLineMsg.transform.localPosition = new Vector3(0, 70);
            });
        }
    }
}
