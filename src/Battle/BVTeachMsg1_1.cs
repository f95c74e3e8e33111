/*
 * Runs seven queued steps in order. The first two are guides pointing at the cooldown objects of
 * monsters 0 and 1, and the third is a click prompt that selects monster 1 as the target. Next
 * come guides on that monster's hp bar and icon, on the attribute image and on Main shape 1. Last
 * is a drag-shape step for factory 1 at indices 17, 18, 19, 25 and 26. Monsters and shapes are
 * looked up only when their step runs. The attribute step adds an extra prefab child that lives
 * until that guide's callback.
 */
using System;
using Battle.Data;
using UnityEngine;

namespace Battle
{
    namespace View
    {
        public class BVTeachMsg1_1 : BVBaseTeachMsg
        {
            /// <summary>
            /// Prefab child shown alongside the attribute guide; null while none is shown.
            /// </summary>
            private GameObject _attributeGuideMsg;

            protected override void SetStep()
            {
                _nextStep.Enqueue(() =>
                {
                    ShowGuideMsg(1001, new Vector3(0, 170f), new BVTeachObj[] { 
                        new BVTeachObj(BController.MonsterManager.GetMonster(0).UICdObj.transform, Vector3.zero, LookHereFinger.Direction.RD), 
                        new BVTeachObj(BController.MonsterManager.GetMonster(1).UICdObj.transform, Vector3.zero, LookHereFinger.Direction.RD), });
                });

                _nextStep.Enqueue(() =>
                    {
                        ShowGuideMsg(1002, new Vector3(0, 170f), new BVTeachObj[] { 
                        new BVTeachObj(BController.MonsterManager.GetMonster(1).UICdObj.transform, Vector3.zero, LookHereFinger.Direction.RD), });
                    });

                _nextStep.Enqueue(() =>
                    {
                        int targetOrderId = 1;//怪物二
                        ShowClickHereMsg(BController.MonsterManager.GetMonster(targetOrderId).gameObject, () =>
                            {
                                // Starts target selection for the same monster through
                                // CoroutineV2; the existing comment above names which monster.
                                CoroutineV2.Single(BController.RunSelectTarget(targetOrderId)).Start();
                            });
                    });

                _nextStep.Enqueue(() =>
                    {
                        //血量條與血量
                        int targetOrderId = 1;//怪物二
                        ShowGuideMsg(1003, new Vector3(0, 170f), new BVTeachObj[] { 
                        new BVTeachObj(BController.MonsterManager.GetMonster(targetOrderId).UIHpObj.HpBar.transform),
                        new BVTeachObj(BController.MonsterManager.GetMonster(targetOrderId).UIHpObj.Icon.transform, Vector3.zero, LookHereFinger.Direction.LD)});

                    });

                _nextStep.Enqueue(() =>
                    {
                        //屬性條說明
                        ShowGuideMsg(1004, new Vector3(0, 170f), new BVTeachObj[] { 
                        new BVTeachObj(BController.BattleInfoManager.AttributeImage.transform, Vector3.zero, LookHereFinger.Direction.LD)}, () => 
                            {
                                // This callback runs before the chained OnNext, so the prefab is
                                // removed before the next guide appears; the null check makes a
                                // repeated call harmless.
                                if (_attributeGuideMsg != null)
                                {
                                    Destroy(_attributeGuideMsg);
                                    _attributeGuideMsg = null;
                                }
                            });

                        // Loaded and added under this object each time the step runs, after the
                        // guide panel has been created.
                        GameObject tutorial = Resources.Load("prefabs/Guide/AttributeGuideMessage", typeof(GameObject)) as GameObject;
                        _attributeGuideMsg = gameObject.ExAddChild(tutorial);
                        _attributeGuideMsg.transform.localPosition = new Vector3(0, 250f);
                    });

                _nextStep.Enqueue(() =>
                    {
                        //指向輪盤
                        ShowGuideMsg(1005, new Vector3(0, 170f), new BVTeachObj[] { 
                            new BVTeachObj(BController.ShapeManager.GetShape(BattleBoxType.Main,1).transform, new Vector3(50f, 50f), LookHereFinger.Direction.RU)});
                    });

                _nextStep.Enqueue(() =>
                    {
                        // Last step; nothing here chains OnNext, so the run ends only when
                        // something else calls OnNext or OnClear.
                        ShowDragShapeMsg(1, 17, 18, 19, 25, 26);
                    });
            }
        }
    }
}
