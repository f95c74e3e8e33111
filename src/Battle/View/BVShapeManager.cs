/*
 * Holds the shape boxes keyed by BattleBoxType and relays drag, drop and dump messages to them.
 * Initial creates the single Main box from SourceMainBox and registers it under its own Type, and
 * Restore then asks each Main factory to add a shape, one per frame. The message handlers take an
 * object[] whose first element is either a BVShapeObj or a box index. They switch the Main box
 * between factory mode and dump mode and hand put-down and dump actions to BController coroutines.
 * Initial has to run first: every other member reads _shapeBoxs, and the Main-only calls index it
 * directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Battle.Data;
using HeavyDutyInspector;

namespace Battle.View
{
    /// <summary>
    /// BV區 - 方塊管理器
    /// </summary>
    public class BVShapeManager : BVBaseManager
    {
        [Comment("部隊生產區資源", CommentType.Info, 0)]
        public GameObject SourceMainBox;

        [Comment("地圖地板物件來源", CommentType.Info, 0)]
        public GameObject FloorSource;

        [Comment("屬性方塊物件來源", CommentType.Info, 0)]
        public GameObject AttributeSquareSource;

        [Comment("地圖角色物件來源", CommentType.Info, 0)]
        public GameObject PlayerSource;

        [Comment("地圖角色訊息物件來源", CommentType.Info, 0)]
        public GameObject PlayerInfoSource;

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so Initial registers each box type at most
        /// once.
        /// </summary>
        private Dictionary<BattleBoxType, BVBaseShapeBox> _shapeBoxs = new Dictionary<BattleBoxType, BVBaseShapeBox>();

        public override void Initial()
        {
            // 取得內部元件實例
            BVMainShapeBox box = (BVMainShapeBox)gameObject.ExAddChild(SourceMainBox, null, true).GetComponent<BVMainShapeBox>();

            // 登記元件
            _shapeBoxs.Add(box.Type, box);
        }

        /// <summary>
        /// Yielding null after each factory spreads the creation of shapes over consecutive frames.
        /// </summary>
        public override IEnumerator Restore()
        {
            // 建立觀測場部隊方塊
            foreach (BVShapeFactory factory in _shapeBoxs[BattleBoxType.Main].Factory)
            {
                // 新增方塊
                factory.AddShape();
                
                // 間隔處理
                yield return null;
            }
        }

        /// <summary>
        /// 取得方塊箱
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public BVBaseShapeBox GetBox(BattleBoxType type)
        {
            // Throws NotSupportedException for an unregistered type, whereas GetShape returns null
            // and RemoveShape and AddShapes skip the type quietly.
            if (_shapeBoxs.ContainsKey(type))
            {
                return _shapeBoxs[type];
            }
            else
            {
                throw new NotSupportedException("找不到拼圖BOX: " + type);
            }
        }

        public void OnSendStartDragShapeMessage(object[] param)
        {
            // 取得方塊物件
            BVShapeObj shape = (BVShapeObj)param[0];

            // 開啟垃圾桶
            OpenMainDump(shape.BoxIndex);
        }

        /// <summary>
        /// [巨集命令 message] 開啟垃圾桶
        /// </summary>
        /// <param name="param"></param>
        public void OnSendOpenDumpMessage(object[] param)
        {
            // The first parameter is the box index that OpenDump is told to ignore.
            OpenMainDump((int)param[0]);
        }

        /// <summary>
        /// [巨集命令 message] 關閉垃圾工廠
        /// </summary>
        /// <param name="param"></param>
        public void OnSendCloseDumpMessage(object[] param)
        {
            // Closing the dump is done by switching the Main box back to factory mode, ignoring
            // the given index.
            OpenMainFactory((int)param[0]);
        }

        /// <summary>
        /// [巨集命令 message] 放置方塊
        /// </summary>
        /// <param name="param"></param>
        public void OnSendPutDownShapeMessage(object[] param)
        {
            // 取得方塊物件
            BVShapeObj shape = (BVShapeObj)param[0];

            // 設定Alpha
            shape.SetAlphaMode(false);

            // 判斷是否能放置該位置
            if (shape.IsCanPut())
            {
                // 執行放置
                CoroutineV2.Single(BController.RunPutDownShape(shape.BoxType, shape.BoxIndex, shape.GetPutIndexs())).Start();
            }
            else
            {
                // 設置原始點
                shape.InitialPosition();

                // 開啟垃圾工廠
                OpenMainFactory();
            }
        }

        /// <summary>
        /// [巨集命令 message] 垃圾桶
        /// </summary>
        /// <param name="param"></param>
        public void OnSendDumpShapeMessage(object[] param)
        {
            // 取得方塊物件
            BVShapeObj shape = (BVShapeObj)param[0];

            // 執行扔掉
            CoroutineV2.Single(BController.RunDumpShape(shape.BoxType, shape.BoxIndex)).Start();
        }

        /// <summary>
        /// 開啟垃圾工廠
        /// </summary>
        public void OpenMainFactory(int ignoreIndex = -1)
        {
            // With the default of -1, OpenFactory is given no index to skip.
            _shapeBoxs[BattleBoxType.Main].OpenFactory(ignoreIndex);
        }

        /// <summary>
        /// 開啟垃圾桶
        /// </summary>
        public void OpenMainDump(int ignoreIndex = -1)
        {
            _shapeBoxs[BattleBoxType.Main].OpenDump(ignoreIndex);
        }

        /// <summary>
        /// 移除方塊
        /// </summary>
        /// <param name="type"></param>
        /// <param name="index"></param>
        public void RemoveShape(BattleBoxType type, int index)
        {
            // Switches the Main box back to factory mode before removing, but only when the given
            // type is registered.
            if (_shapeBoxs.ContainsKey(type))
            {
                // 開啟工廠
                OpenMainFactory();

                // 移除方塊
                _shapeBoxs[type].RemoveShape(index);
            }
        }

        public BVShapeObj GetShape(BattleBoxType type, int index)
        {
            if (_shapeBoxs.ContainsKey(type))
            {
                return _shapeBoxs[type].GetShape(index);
            }
            else
            {
                return null;
            }
        }

        public IEnumerator AddShapes(List<BDState_CreateShapes.CreateShapes> trackCreateShapes)
        {
            foreach (BDState_CreateShapes.CreateShapes data in trackCreateShapes)
            {
                if (_shapeBoxs.ContainsKey(data.BoxType))
                {
                    // Unknown box types are skipped; all the adds happen on the first step, since
                    // the method yields no frames.
                    _shapeBoxs[data.BoxType].AddShape(data.Index);
                }
            }

            yield break;
        }
    }
}
