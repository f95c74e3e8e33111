/*
 * Tutorial overlay that shows how to drag a shape out of a production area, either onto a set of
 * map blocks or into the dump. The static Dump and PutDownShape create the panel under a parent
 * and configure it. Both end in Init, which masks the other production area and animates a finger
 * from the chosen one to the target. Tip objects live under the map blocks, so OnClear destroys
 * them before destroying the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;
using Battle.Data;

namespace Battle.View
{
    public class BVTeachDragShapePanel : BVBaseTeachPanel
    {
        /// <summary>
        /// 右生產區遮罩
        /// </summary>
        [Comment("右生產區遮罩", CommentType.Info)]
        public GameObject RightFactoryMask;

        /// <summary>
        /// 左生產區遮罩
        /// </summary>
        [Comment("左生產區遮罩", CommentType.Info)]
        public GameObject LeftFactoryMask;

        /// <summary>
        /// 拖曳字樣
        /// </summary>
        [Comment("拖曳字樣", CommentType.Info)]
        public GameObject UIDragText;

        /// <summary>
        /// Tip markers are children of map blocks rather than of this panel, so destroying the
        /// panel alone would leave them behind.
        /// </summary>
        private List<GameObject> _mapTips = new List<GameObject>();

        public BVTeachDragShapePanel()
        {
        }

        private void Init(int factoryId, Vector3 to)
        {
            // factoryId 0 uncovers the right area and starts the finger at its mask, and 1
            // uncovers the left area. Any other value leaves both masks unchanged and starts the
            // finger at zero.
            Vector3 from = Vector3.zero;
            if (factoryId == 0)
            {
                RightFactoryMask.SetActive(false);
                LeftFactoryMask.SetActive(true);
                from = RightFactoryMask.transform.localPosition;
            }
            else if (factoryId == 1)
            {
                RightFactoryMask.SetActive(true);
                LeftFactoryMask.SetActive(false);
                from = LeftFactoryMask.transform.localPosition;
            }

            DragHereFinger.Create(gameObject, from, to);
        }

        /// <summary>
        /// 放置物件 在地圖
        /// </summary>
        /// <param name="indexs"></param>
        public void ToMap(int factoryId, int[] indexs)
        {
            // The drag target is the average world position of the blocks; for example, blocks at
            // x 100 and 300 give x 200.
            float x = 0, y = 0;

            GameObject tipPrefab = Resources.Load("Battle/Teach/BVTeachShapeBlock", typeof(GameObject)) as GameObject;
            for (int i = 0; i < indexs.Length; i++)
            {
                BVMapBlockObj block = BController.MapManager.BlockPanel.GetMapObj(indexs[i]);
                if (block != null)
                {
                    x += block.transform.position.x;
                    y += block.transform.position.y;
                    _mapTips.Add(block.gameObject.ExAddChild(tipPrefab));
                }
            }

            Init(factoryId, new Vector3(x / indexs.Length, y / indexs.Length));
            UIDragText.SetActive(false);
        }

        /// <summary>
        /// 放置物件 在倒垃圾區
        /// </summary>
        /// <param name="factoryId"></param>
        public void ToDump(int factoryId)
        {
            // The dump slot is the opposite index of the factory: factory 0 uses ShapeDump[1] and
            // factory 1 uses ShapeDump[0]. Any other id falls back to ShapeDump[0].
            int id = 0;
            if (factoryId == 0)
            {
                id = 1;
            }
            else if (factoryId == 1)
            {
                id = 0;
            }

            // This assumes the main box is a BVMainShapeBox; the cast throws otherwise.
            GameObject pos = ((BVMainShapeBox)BController.ShapeManager.GetBox(BattleBoxType.Main)).ShapeDump[id];
            Init(factoryId, new Vector3(pos.transform.position.x, pos.transform.position.y));
            // The drag text is shown only for the dump lesson; ToMap hides it.
            UIDragText.SetActive(true);
        }

        /// <summary>
        /// Overrides the base clear so the block tips are removed as well.
        /// </summary>
        public override void OnClear()
        {
            if (_mapTips.Count > 0)
            {
                foreach (GameObject go in _mapTips)
                {
                    Destroy(go);
                }
                _mapTips.Clear();
            }
            Destroy(gameObject);
        }

        /// <summary>
        /// 添加物件
        /// </summary>
        /// <param name="parent"></param>
        /// <returns></returns>
        private static GameObject AddChild(GameObject parent)
        {
            GameObject go = Resources.Load("Battle/Teach/BVTeachDragShapePanel", typeof(GameObject)) as GameObject;
            return parent.ExAddChild(go);
        }

        /// <summary>
        /// 倒垃圾拖曳教學
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="factoryId"></param>
        /// <returns></returns>
        public static GameObject Dump(GameObject parent, int factoryId)
        {
            GameObject instance = AddChild(parent);
            instance.transform.GetComponent<BVTeachDragShapePanel>().ToDump(factoryId);
            return instance;
        }

        /// <summary>
        /// 放置物件
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="factoryId"></param>
        /// <param name="indexs"></param>
        public static GameObject PutDownShape(GameObject parent, int factoryId, int[] indexs)
        {
            GameObject instance = AddChild(parent);
            instance.transform.GetComponent<BVTeachDragShapePanel>().ToMap(factoryId, indexs);
            return instance;
        }
    }
}
