/*
 * Two steps. The first is a guide at y -40 with nothing highlighted, shown together with a
 * SepGuideMessage prefab child at y 240. The second is a drag-shape step for factory 1 at indices
 * 1, 2, 3 and 8.
 */
using UnityEngine;

namespace Battle
{
    namespace View
    {
        public class BVTeachMsg2_1 : BVBaseTeachMsg
        {
            private GameObject _sepGuideMsg;

            protected override void SetStep()
            {
                _nextStep.Enqueue(() =>
                    {
                        ShowGuideMsg(1101, new UnityEngine.Vector3(0, -40f), new BVTeachObj[] { }, () =>
                            {
                                // Runs before the chained OnNext, so the prefab is gone before the
                                // drag step; the null check guards a repeated call.
                                if (_sepGuideMsg != null)
                                {
                                    Destroy(_sepGuideMsg);
                                    _sepGuideMsg = null;
                                }
                            });

                        GameObject tutorial = Resources.Load("prefabs/Guide/SepGuideMessage", typeof(GameObject)) as GameObject;
                        _sepGuideMsg = gameObject.ExAddChild(tutorial);
                        _sepGuideMsg.transform.localPosition = new Vector3(0, 240f);
                    });

                _nextStep.Enqueue(() =>
                    {
                        ShowDragShapeMsg(1, 1, 2, 3, 8);
                    });
            }
        }
    }
}
