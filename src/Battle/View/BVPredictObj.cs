/*
 * Temporarily lifts a UI object out of its place so it can be shown above a teaching or
 * skill-target overlay, then puts it back. The constructor snapshots parent, local position, scale
 * and sibling index, SetParent moves the object under the overlay, and Restore reapplies the
 * snapshot, so each SetParent should be paired with one Restore. Subclasses add extras in
 * SetParent and remove them in Restore: a prediction block for main-skill targets, a select target
 * over that block, or a pointing finger for tutorials.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Battle.View
{
    public class BVPredictObj
    {
        protected Transform _obj;
        protected Transform _oldParent;
        protected Vector3 _oldPos;
        protected Vector3 _oldScale;
        protected int _siblingIndex;

        public BVPredictObj(Transform obj)
        {
            CloneData(obj);
        }

        /// <summary>
        /// The snapshot is taken at construction, so changes made to the object between
        /// construction and SetParent are lost on Restore.
        /// </summary>
        protected void CloneData(Transform obj)
        {
            _obj = obj;
            _oldParent = _obj.parent;
            _oldPos = _obj.localPosition;
            _oldScale = _obj.localScale;
            _siblingIndex = _obj.GetSiblingIndex();
        }

        /// <summary>
        /// 正式加入場景
        /// </summary>
        /// <param name="parent"></param>
        public virtual void SetParent(GameObject parent)
        {
            // World position is kept while reparenting. The world x and y are then written as the
            // local position with z 0, which flattens depth under the new parent.
            _obj.SetParent(parent.transform, true);
            _obj.localPosition = new Vector3(_obj.position.x, _obj.position.y, 0);
        }

        /// <summary>
        /// 恢復原本狀態
        /// </summary>
        public virtual void Restore()
        {
            // The sibling index is reapplied last because reparenting puts the object at the end
            // of its new parent's children.
            _obj.SetParent(_oldParent, false);
            _obj.localPosition = _oldPos;
            _obj.localScale = _oldScale;
            _obj.SetSiblingIndex(_siblingIndex);
        }
    }
    public class BVMainSkillSelectObj : BVMainSkillPredictObj
    {
        /// <summary>
        /// 蓋掉指示圖示的黑遮罩
        /// </summary>
        protected BVMainSkillSelectTarget _selectBlock;

        public BVMainSkillSelectObj(IBVActionObj bvObj) : base(bvObj)
        {
            _bvObj = bvObj;
        }

        public override void SetParent(GameObject parent)
        {
            base.SetParent(parent);

            // This runs after the base has created PredictBlock and then hides it. The select
            // target replaces the prediction block visually, while PredictBlock still exists for
            // the base Restore to destroy.
            GameObject go = Resources.Load("Battle/Obj/BVMainSkillSelectTarget", typeof(GameObject)) as GameObject;
            _selectBlock = _obj.gameObject.ExAddChild(go).GetComponent<BVMainSkillSelectTarget>();
            _selectBlock.GetComponent<RectTransform>().sizeDelta = _obj.GetComponent<RectTransform>().sizeDelta;
            _selectBlock.SetData(_bvObj, this);
            PredictBlock.SetActive(false);

            switch (_bvObj.ObjType)
            {
                case BattleTargetType.MapBlock:
                    BVMapAttributeObj attriObj = BController.MapManager.AttributePanel.GetMapObj(_bvObj.ObjIndex);
                    // Map blocks with no attribute object get the select target's mask switched
                    // on.
                    if (attriObj == null)
                    {
                        _selectBlock.SetMaskActive(true);
                    }
                    break;
            }
        }

        public override void Restore()
        {
            base.Restore();
            // The base Restore runs first to put the object back and destroy PredictBlock, then
            // the select target added in SetParent is removed.
            UnityEngine.Object.Destroy(_selectBlock.gameObject);
        }
    }
    public class BVMainSkillPredictObj : BVPredictObj
    {
        protected IBVActionObj _bvObj;


        public BVMainSkillPredictObj(IBVActionObj bvObj) : base(bvObj.Obj.transform)
        {
            _bvObj = bvObj;
        }

        protected BVController BController
        {
            get { return BVController.Instance; }
        }

        public GameObject PredictBlock { get; private set; }

        public override void SetParent(GameObject parent)
        {
            base.SetParent(parent);
            GameObject go = Resources.Load("Battle/Obj/BVPredictTargetBlock", typeof(GameObject)) as GameObject;
            // The prediction block is added as a child of the object and sized to match it. For
            // map and shape blocks that have an attribute object, it is moved under that object
            // instead.
            PredictBlock = _obj.gameObject.ExAddChild(go);
            PredictBlock.GetComponent<RectTransform>().sizeDelta = _obj.GetComponent<RectTransform>().sizeDelta;

            switch (_bvObj.ObjType)
            {
                case BattleTargetType.MapBlock:
                    int index = _bvObj.ObjIndex;
                    // This Collect is paired with RestoreObj on the same index in Restore.
                    BController.MapManager.BlockPanel.Collect(index);
                    BVMapAttributeObj attriObj = BController.MapManager.AttributePanel.GetMapObj(index);
                    if (attriObj != null)
                    {
                        PredictBlock.transform.SetParent(attriObj.transform, false);
                    }
                    break;
                case BattleTargetType.ShapeFactory:
                    // Factories use a fixed size instead of the object's size.
                    PredictBlock.GetComponent<RectTransform>().sizeDelta = new Vector3(230f, 225f);
                    break;
                case BattleTargetType.ShapeBlock:
                    // ShapeBlock targets must be BVShapeBlockObj instances, or this cast throws.
                    BVMapAttributeObj attriObj2 = ((BVShapeBlockObj)_bvObj).AttributeSquareObj;
                    if (attriObj2 != null)
                    {
                        PredictBlock.transform.SetParent(attriObj2.transform, false);
                    }
                    break;
            }
        }

        public override void Restore()
        {
            base.Restore();
            switch (_bvObj.ObjType)
            {
                case BattleTargetType.MapBlock:
                    int index = _bvObj.ObjIndex;
                    BController.MapManager.BlockPanel.RestoreObj(index);
                    break;
            }
            // PredictBlock is destroyed even when it was moved under an attribute object, because
            // it is held by direct reference.
            UnityEngine.Object.Destroy(PredictBlock);
        }
    }
    public class BVTeachObj : BVPredictObj
    {
        /// <summary>
        /// True only when built with the finger constructor. The finger is created in SetParent and
        /// destroyed in Restore.
        /// </summary>
        private bool _haveFinger;
        private GameObject _finger;
        private Vector3 _fingerOffset;
        private LookHereFinger.Direction _fingerRotation;

        public BVTeachObj(Transform obj) : base(obj)
        {
            _haveFinger = false;
        }

        public BVTeachObj(Transform obj, Vector3 fingerOffset, LookHereFinger.Direction fingerRotation) : base(obj)
        {
            _haveFinger = true;
            _fingerOffset = fingerOffset;
            _fingerRotation = fingerRotation;
        }

        public override void SetParent(GameObject parent)
        {
            base.SetParent(parent);

            if (_haveFinger)
            {
                _finger = LookHereFinger.Create(_obj.gameObject, _fingerOffset, _fingerRotation);
            }
        }

        public override void Restore()
        {
            base.Restore();

            if (_finger != null)
            {
                UnityEngine.Object.Destroy(_finger);
            }
        }
    }
}
