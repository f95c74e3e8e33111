/*
 * Drives a step-by-step guide overlay on the battle screen. Create builds a full-screen object
 * under the current canvas, adds the requested subclass and waits on its Run coroutine. Run has
 * the subclass fill the _nextStep queue in SetStep, then OnNext runs the steps one at a time.
 * Guide and click-here panels get OnNext chained onto their callbacks, so closing one starts the
 * next queued step. When the queue is empty, OnNext sets _finish and Run destroys the object;
 * OnClear and the static Clear end a run early the same way.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Battle.Data;

namespace Battle
{
    namespace View
    {
        public class BVBaseTeachMsg : MonoBehaviour
        {
            public static GuideMessage GuideMsg;

            /// <summary>
            /// Shortcuts to the controller and data singletons, read on every access so steps see
            /// the current instance.
            /// </summary>
            protected BVController BController { get { return BVController.Instance; } }
            protected BattleDataV2 BData { get { return BattleDataV2.Instance; } }
            /// <summary>
            /// The Image on this object, drawn as a full-screen overlay; steps switch it between
            /// dark, transparent and disabled.
            /// </summary>
            public Image Mask { get; private set; }

            /// <summary>
            /// The panel made by the latest Show call; OnClear clears only this one.
            /// </summary>
            protected BVBaseTeachPanel _teachPanel;
            /// <summary>
            /// Set when the queue runs dry or on OnClear; Run polls it to know when to destroy the
            /// object.
            /// </summary>
            bool _finish = false;

            /// <summary>
            /// Steps queued by SetStep and run in the order enqueued, one per OnNext call. Each
            /// step is a lambda, so scene objects it uses are looked up when the step runs, not
            /// when it is queued.
            /// </summary>
            protected Queue<Action> _nextStep = new Queue<Action>();

            private void Awake()
            {
                // Fixed 800 by 1280 size; Mask depends on the Image that Create adds to this
                // object alongside the subclass.
                gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(800f, 1280f);
                Mask = gameObject.GetComponent<Image>();
                ShowMask(true);
            }
            protected void ShowMask(bool show)
            {
                // The two colours differ only in the fourth component (160 versus 0), so hiding
                // keeps the Image but makes it see-through; whether it is drawn at all is set
                // separately through Mask.enabled.
                if (show)
                    Mask.color = ColorEx.GetColorFromRGB(0,0,0,160);
                else
                    Mask.color = ColorEx.GetColorFromRGB(0, 0, 0, 0);
            }

            public IEnumerator Run()
            {
                // SetStep must fill the queue before the first OnNext. With an empty queue OnNext
                // sets _finish at once, and the do-while still waits one 0.1 s tick before
                // destroying.
                SetStep();
                OnNext();

                // Polls every 0.1 seconds, so removal can lag the end of the last step by up to
                // that long.
                do
                    yield return new WaitForSeconds(0.1f);
                while (!_finish);
                DebugEx.Log("移除教學:" + GetType().ToString());
                Destroy(gameObject);
            }

            /// <summary>
            /// Subclasses enqueue their steps here; the base version adds none.
            /// </summary>
            protected virtual void SetStep()
            {

            }

            protected void ShowGuideMsg(int stringSetId, Vector3 guidePos, BVTeachObj[] teachObjs, Action callback = null)
            {
                ShowMask(true);
                Mask.enabled = true;
                // += combines the delegates so the caller's callback runs first and OnNext after
                // it; with a null callback the result is OnNext alone.
                GameObject obj = BVTeachPanel.Create(gameObject, stringSetId, guidePos, teachObjs,
                    callback += OnNext);

                _teachPanel = obj.GetComponent<BVTeachPanel>();
            }

            protected void ShowClickHereMsg(GameObject target, Action callback = null)
            {
                // Unlike the dark guide message, the click prompt keeps the mask enabled but
                // transparent.
                ShowMask(false);
                Mask.enabled = true;
                GameObject obj = BVTeachClickHerePanel.Create(gameObject, target.GetComponent<RectTransform>(), callback += OnNext);

                _teachPanel = obj.GetComponent<BVTeachClickHerePanel>();
            }

            protected void ShowDragShapeMsg(int factoryId, params int[] indexs)
            {
                // The mask is turned off and no OnNext is chained here, so the run moves past this
                // step only when something else calls OnNext or OnClear.
                Mask.enabled = false;
                GameObject obj = BVTeachDragShapePanel.PutDownShape(gameObject, factoryId, indexs);              

                _teachPanel = obj.GetComponent<BVTeachDragShapePanel>();
            }

            protected void ShowDumpMsg(int factoryId)
            {
                Mask.enabled = false;
                GameObject obj = BVTeachDragShapePanel.Dump(gameObject, factoryId);

                _teachPanel = obj.GetComponent<BVTeachDragShapePanel>();
            }

            protected void ShowClickDumpSkillTargetMsg(int index)
            {
                // Shows nothing and does not call OnNext if the dump-skill check message isn't
                // open or holds no block with this index.
                BVDumpSkillCheckMsg dsMsg = BController.BattleMsgManager.TryGetMsg(BattleMsgType.DumpSkillCheckMsg) as BVDumpSkillCheckMsg;

                if (dsMsg != null)
                {
                    BVMapBlockObj targetObj = null;
                    BVMapBlockObj[] objs = dsMsg.GetComponentsInChildren<BVMapBlockObj>();
                    // The first block whose Index matches is used.
                    foreach (BVMapBlockObj obj in objs)
                    {
                        if (obj.Index == index)
                        {
                            targetObj = obj;
                            break;
                        }
                    }

                    if (targetObj != null)
                    {
                        // On click, selects the skill target inside the block; the chained OnNext
                        // runs after that.
                        ShowClickHereMsg(targetObj.gameObject, () =>
                            {
                               BVMainSkillSelectTarget selTarget = targetObj.GetComponentInChildren<BVMainSkillSelectTarget>();
                               selTarget.OnClick();
                            });
                    }
                }
            }

            protected void ShowClickUseDumpSkillMsg()
            {
                BVDumpSkillCheckMsg dsMsg = BController.BattleMsgManager.TryGetMsg(BattleMsgType.DumpSkillCheckMsg) as BVDumpSkillCheckMsg;

                if (dsMsg != null)
                {
                    ShowClickHereMsg(dsMsg.UseBtn.gameObject, () =>
                        {
                            dsMsg.OnUse();
                        });
                }
            }

            protected void ShowClickGiveUpDumpSkillMsg()
            {
                BVDumpSkillCheckMsg dsMsg = BController.BattleMsgManager.TryGetMsg(BattleMsgType.DumpSkillCheckMsg) as BVDumpSkillCheckMsg;

                if (dsMsg != null)
                {
                    ShowClickHereMsg(dsMsg.GiveUpBtn.gameObject, () =>
                    {
                        dsMsg.OnCancel();
                    });
                }
            }

            /// <summary>
            /// For each index, collects entries from the attribute, player and info panels in that
            /// order, skipping any panel with no object there. Only the player-panel entry whose
            /// index equals fingerIndex gets fingerOffset and fingerRotation; the default -1
            /// matches none unless -1 is itself listed. Example: indexs {10} with fingerIndex 10
            /// gives up to three entries (attribute, player with the custom finger, info).
            /// </summary>
            protected BVTeachObj[] AddTeachMapObj(int[] indexs, int fingerIndex = -1, Vector3 fingerOffset = new Vector3(), 
                LookHereFinger.Direction fingerRotation = LookHereFinger.Direction.RD)
            {
                List<BVTeachObj> objs = new List<BVTeachObj>();

                for (int i = 0; i < indexs.Length; i++)
                {
                    BVBaseMapObj attObj = BController.MapManager.AttributePanel.GetMapObj(indexs[i]);
                    if (attObj != null)
                        objs.Add(new BVTeachObj(attObj.transform));
                }

                for (int i = 0; i < indexs.Length; i++)
                {
                    BVBaseMapObj plObj = BController.MapManager.PlayerPanel.GetMapObj(indexs[i]);
                    if (plObj != null)
                    {
                        if (fingerIndex == indexs[i])
                            objs.Add(new BVTeachObj(plObj.transform, fingerOffset, fingerRotation));
                        else
                            objs.Add(new BVTeachObj(plObj.transform));
                    }
                        
                }

                for (int i = 0; i < indexs.Length; i++)
                {
                    BVBaseMapObj infoObj = BController.MapManager.InfoPanel.GetMapObj(indexs[i]);
                    if (infoObj != null)
                        objs.Add(new BVTeachObj(infoObj.transform));
                }

                return objs.ToArray();
            }

			/// <summary>
			/// One entry per index found on the info panel, pointing at its UISepIcon; every entry
			/// shares the same finger settings.
			/// </summary>
			protected BVTeachObj[] AddTeachSepIcon(int[] indexs, Vector3 fingerOffset = new Vector3(), LookHereFinger.Direction fingerRotation = LookHereFinger.Direction.RD)
			{
				List<BVTeachObj> objs = new List<BVTeachObj>();

				for (int i = 0; i < indexs.Length; i++)
				{
					BVMapPlayerInfoObj infoObj = BController.MapManager.InfoPanel.GetMapObj(indexs[i]);
					if (infoObj != null)
						objs.Add(new BVTeachObj(infoObj.UISepIcon.transform, fingerOffset, fingerRotation));
				}

				return objs.ToArray();
			}

            /// <summary>
            /// Adds two entries per info object found: the parent of UIChText and UIChIcon, both
            /// with the same finger settings. So {25} gives two entries, or none if index 25 has no
            /// info object.
            /// </summary>
            protected BVTeachObj[] AddTeachCh (int[] indexs, Vector3 fingerOffset = new Vector3(), LookHereFinger.Direction fingerRotation = LookHereFinger.Direction.RD)
            {
                List<BVTeachObj> objs = new List<BVTeachObj>();

                for (int i = 0; i < indexs.Length; i++)
                {
                    BVMapPlayerInfoObj infoObj = BController.MapManager.InfoPanel.GetMapObj(indexs[i]);
                    if (infoObj != null)
                    {
                        objs.Add(new BVTeachObj(infoObj.UIChText.transform.parent, fingerOffset, fingerRotation));
                        objs.Add(new BVTeachObj(infoObj.UIChIcon.transform, fingerOffset, fingerRotation));
                    }
                }

                return objs.ToArray();
            }

            /// <summary>
            /// Runs the next queued step or, once the queue is empty, marks the run finished; Run
            /// makes the first call and the chained panel callbacks make the rest.
            /// </summary>
            public void OnNext()
            {
                if (_nextStep.Count > 0)
                    _nextStep.Dequeue()();
                else
                    _finish = true;
            }

            /// <summary>
            /// Any steps still queued are dropped; Run destroys the object on its next poll.
            /// </summary>
            public void OnClear() 
            {
                if (_teachPanel != null)
                    _teachPanel.OnClear();
                
                _finish = true;
            }

            public static IEnumerator Create(Type type) 
            {
                // The requested type is added as a component. If it doesn't derive from
                // BVBaseTeachMsg, GetComponent returns null and the object is removed with a
                // warning.
                GameObject obj = new GameObject("TeachMsg", typeof(RectTransform), typeof(Image), type);
                // false keeps the local transform values instead of the world position; position
                // and scale are then reset explicitly.
                obj.transform.SetParent(MainControl.NowCanvas.transform, false);
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;

                BVBaseTeachMsg teachMsg = obj.GetComponent<BVBaseTeachMsg>();
                if (teachMsg != null)
                    yield return CoroutineV2.Single(teachMsg.Run()).Start();
                else
                {
                    DebugEx.LogWarning(type + "不是教學Component");
                    Destroy(obj);
                }
            }

            public static void Clear() 
            {
                // Looks the object up by path, so it only reaches a TeachMsg directly under a root
                // object named Canvas.
                GameObject obj = GameObject.Find("Canvas/TeachMsg");
                if (obj != null)
                {
                    BVBaseTeachMsg teachMsg = obj.GetComponent<BVBaseTeachMsg>();
                    if (teachMsg != null)
                        teachMsg.OnClear();
                    else
                        Destroy(obj);
                }
                    
            }
        }
    }
}
