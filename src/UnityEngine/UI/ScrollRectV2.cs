/*
 * Builds one cell per item on the LateUpdate after itemCount is set, destroying the old cells
 * first, then calls onItemUpdate for each new cell in index order. currentPageIndex marks the item
 * in view; ScrollToItem and every refill clamp it to the item range and report it through
 * onCurrentItemUpdate.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// 無限捲軸: one cell per item, copied from itemPrototype into itemContainer and named
    /// "item [n]"; onItemUpdate fills cell n. Nothing is drawn, so every item gets its cell. As a
    /// scroll list does, it lays out its cells on its own update after itemCount changes.
    /// </summary>
    public class ScrollRectV2 : UIBehaviour
    {
        [Serializable]
        public struct AxisSturct
        {
            public bool horizontal;
            public bool vertical;

            public AxisSturct(bool horizontal, bool vertical)
            {
                this.horizontal = horizontal;
                this.vertical = vertical;
            }
        }

        /// <summary>
        /// AddListener and RemoveListener accept only (index, cell) actions, which Invoke relies on
        /// when it casts each stored call back.
        /// </summary>
        [Serializable]
        public class ItemEvent : UnityEventBase
        {
            public void AddListener(UnityAction<int, GameObject> call)
            {
                AddCall(call);
            }

            public void RemoveListener(UnityAction<int, GameObject> call)
            {
                RemoveCall(call);
            }

            public void Invoke(int index, GameObject item)
            {
                foreach (Delegate call in GetCalls())
                {
                    ((UnityAction<int, GameObject>)call)(index, item);
                }
            }
        }

        public GameObject itemPrototype;
        public GameObject itemContainer;
        public Vector2 itemSize;
        public AxisSturct scrolling = new AxisSturct(true, true);
        public ItemEvent onItemUpdate = new ItemEvent();
        // The item in view (currentPageIndex), told after a fill and after a scroll to an item.
        public ItemEvent onCurrentItemUpdate = new ItemEvent();

        /// <summary>
        /// 捲動起點: the first item in view.
        /// </summary>
        public int itemIndexOffset;

        private readonly List<GameObject> _items = new List<GameObject>();
        private int _itemCount;
        private bool _refillDue;

        public int currentPageIndex { get; private set; }

        public int itemCount
        {
            get { return _itemCount; }
            set
            {
                // Negative counts become 0; setting the same count again still schedules a refill,
                // which rebuilds every cell.
                _itemCount = Mathf.Max(0, value);
                _refillDue = true;
            }
        }

        public void ScrollToItem(int index, bool animation = true)
        {
            // Clamps to 0 through itemCount-1, or to 0 when empty: with 5 items, 9 becomes 4 and
            // -2 becomes 0.
            currentPageIndex = Mathf.Clamp(index, 0, Mathf.Max(0, _itemCount - 1));
            itemIndexOffset = currentPageIndex;
            // Reports only when that cell already exists, so a scroll before the first refill
            // reports nothing.
            UpdateCurrentItem();
        }

        public void StopMovement()
        {
        }

        private void LateUpdate()
        {
            if (_refillDue)
            {
                _refillDue = false;
                // The flag is cleared before Refill, so a count set from inside an onItemUpdate
                // handler schedules another refill on the next frame.
                Refill();
            }
        }

        private void Refill()
        {
            foreach (var item in _items)
            {
                // Destroy takes effect at the end of the frame, so the old cells are still under
                // the container while the new ones are added.
                Destroy(item);
            }
            _items.Clear();

            // Cells go under this object when no itemContainer is set.
            var container = itemContainer != null ? itemContainer : gameObject;
            for (int i = 0; i < _itemCount; i++)
            {
                GameObject item;
                if (itemPrototype != null)
                {
                    item = Instantiate(itemPrototype);
                    // Passing false keeps the prototype's local layout instead of its world
                    // position.
                    item.transform.SetParent(container.transform, false);
                    // Activated even when the prototype itself is kept inactive.
                    item.SetActive(true);
                }
                else
                {
                    // With no prototype, each cell is an empty GameObject for handlers to fill.
                    item = new GameObject();
                    item.transform.SetParent(container.transform, false);
                }
                item.name = "item [" + i + "]";
                _items.Add(item);
                onItemUpdate.Invoke(i, item);
            }
            // After a shrink, for example from 10 items to 3 with index 7, the index drops to 2;
            // with 0 items it becomes 0 and UpdateCurrentItem reports nothing.
            if (currentPageIndex >= _itemCount)
            {
                currentPageIndex = Mathf.Max(0, _itemCount - 1);
            }
            UpdateCurrentItem();
        }

        private void UpdateCurrentItem()
        {
            if (currentPageIndex < _items.Count)
            {
                onCurrentItemUpdate.Invoke(currentPageIndex, _items[currentPageIndex]);
            }
        }
    }
}
