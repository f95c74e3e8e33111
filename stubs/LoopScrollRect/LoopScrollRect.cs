// Stand-in for the open-source LoopScrollRect plug-in's base class (UnityEngine.UI.LoopScrollRect): a scroll
// list that makes a row object per item and tells it its index with SendMessage("ScrollCellIndex", index).
// Nothing is laid out or scrolled here, so rows are not culled to a view: every item from 0 to totalCount
// gets a row.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class LoopScrollRect : UIBehaviour
    {
        // Resources path of the row prefab; with none, rows are blank objects.
        public string prefabName;
        public int totalCount;
        public float threshold = 100f;
        public RectTransform content;

        // While true, rows follow totalCount each frame.
        public bool initInStart = true;

        // Whether the rows are taller than the view.
        public bool OutBoard;

        protected int directionSign;

        private readonly List<RectTransform> _cells = new List<RectTransform>();
        private int _itemTypeStart;
        private int _itemTypeEnd;

        protected float contentSpacing
        {
            get
            {
                var grid = content.GetComponent<GridLayoutGroup>();
                if (grid != null)
                {
                    return GetDimension(grid.spacing);
                }
                var layout = content.GetComponent<HorizontalOrVerticalLayoutGroup>();
                return layout != null ? layout.spacing : 0f;
            }
        }

        // True when the last item's row is shown.
        public bool IsBottom
        {
            get { return _itemTypeEnd >= totalCount; }
        }

        protected abstract float GetSize(RectTransform item);

        protected abstract float GetDimension(Vector2 vector);

        protected abstract Vector2 GetVector(float value);

        protected abstract bool UpdateItems(Bounds viewBounds, Bounds contentBounds);

        // Makes the rows again, from item offset on and then the ones before it.
        public void RefillCells(int offset = 0)
        {
            foreach (var cell in _cells)
            {
                Destroy(cell.gameObject);
            }
            _cells.Clear();
            _itemTypeStart = _itemTypeEnd = Mathf.Clamp(offset, 0, totalCount);
            while (_itemTypeEnd < totalCount)
            {
                NewItemAtEnd();
            }
            while (_itemTypeStart > 0)
            {
                NewItemAtStart();
            }
        }

        // Nothing moves here.
        public void StopMovement()
        {
        }

        protected float NewItemAtStart()
        {
            if (_itemTypeStart <= 0)
            {
                return 0f;
            }
            _itemTypeStart--;
            var cell = MakeCell(_itemTypeStart);
            cell.SetAsFirstSibling();
            _cells.Insert(0, cell);
            return GetSize(cell);
        }

        protected float DeleteItemAtStart()
        {
            if (_cells.Count == 0)
            {
                return 0f;
            }
            var cell = _cells[0];
            _cells.RemoveAt(0);
            _itemTypeStart++;
            Destroy(cell.gameObject);
            return GetSize(cell);
        }

        protected float NewItemAtEnd()
        {
            if (_itemTypeEnd >= totalCount)
            {
                return 0f;
            }
            var cell = MakeCell(_itemTypeEnd);
            _itemTypeEnd++;
            _cells.Add(cell);
            return GetSize(cell);
        }

        protected float DeleteItemAtEnd()
        {
            if (_cells.Count == 0)
            {
                return 0f;
            }
            var cell = _cells[_cells.Count - 1];
            _cells.RemoveAt(_cells.Count - 1);
            _itemTypeEnd--;
            Destroy(cell.gameObject);
            return GetSize(cell);
        }

        protected virtual void LateUpdate()
        {
            if (!initInStart)
            {
                return;
            }
            while (_itemTypeEnd < totalCount)
            {
                NewItemAtEnd();
            }
            while (_itemTypeEnd > totalCount && _cells.Count > 0)
            {
                DeleteItemAtEnd();
            }
        }

        private RectTransform MakeCell(int index)
        {
            var prefab = string.IsNullOrEmpty(prefabName) ? null : Resources.Load<GameObject>(prefabName);
            if (prefab == null)
            {
                var blank = new GameObject("Cell " + index, typeof(RectTransform)).GetComponent<RectTransform>();
                blank.SetParent(content, false);
                return blank;
            }
            var go = Instantiate(prefab);
            var cell = go.GetComponent<RectTransform>();
            cell.SetParent(content, false);
            go.SendMessage("ScrollCellIndex", index);
            return cell;
        }
    }
}
