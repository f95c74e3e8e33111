/*
 * Keeps a grid of numbered child placeholders ("bridges") under a GridLayoutGroup, plus a
 * dictionary from cell index to map object, so that each placed object sits inside the bridge for
 * its index. Awake sizes the grid cells and creates one bridge per map cell in index order, so a
 * bridge's list position equals its cell index. The Add methods record the object's Index and
 * parent it to its bridge. The Weak variants only change the dictionary and leave reparenting to a
 * later BindBridge. Shift empties one edge, re-keys the remaining objects by a direction offset,
 * waits, then reattaches them to their new bridges.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Battle.Data;
using UniLinq;

namespace Battle.View
{
    /// <summary>
    /// 地圖面板基礎物件
    /// </summary>
    [RequireComponent(typeof(GridLayoutGroup))]
    public abstract class BVBaseMapPanel<T> : MonoBehaviour where T : BVBaseMapObj
    {
        /// <summary>
        /// Fetched in Awake; the RequireComponent attribute ensures the component exists on the
        /// same GameObject.
        /// </summary>
        protected GridLayoutGroup _gridLayoutGroup;
        protected List<GameObject> _bridges = new List<GameObject>();
        /// <summary>
        /// Keyed by cell index, so a cell holds at most one object; every Add method refuses an
        /// index that is already present.
        /// </summary>
        protected Dictionary<int, T> _objs = new Dictionary<int, T>();

        public BVController BController { get { return BVController.Instance; } }

        void Awake()
        {
            _gridLayoutGroup = this.gameObject.GetComponent<GridLayoutGroup>();
            // Each grid cell is exactly one map unit, so the layout group places bridge i at the
            // unit position for cell i.
            _gridLayoutGroup.cellSize = new Vector2(BattleConfig.UNIT_WIDTH, BattleConfig.UNIT_HEIGHT);

            // Bridges are created in ascending order, so _bridges[i] is the bridge for cell i;
            // subclasses hook in by overriding AddBridges.
            for (int i = 0; i < BattleConfig.MAP_TOTAL_UNIT_NUM; i++)
            {
                AddBridges(i);
            }
        }

        /// <summary>
        /// 建立空橋樑
        /// </summary>
        protected virtual void AddBridges(int index)
        {
            GameObject obj = new GameObject(index.ToString(), typeof(RectTransform));
            // Passing false keeps the local transform, so the GridLayoutGroup alone decides where
            // the bridge sits.
            obj.transform.SetParent(this.transform, false);
            _bridges.Add(obj);
        }

        /// <summary>
        /// 取得空橋樑
        /// </summary>
        public GameObject GetBridge(int index)
        {
            // Uses the List indexer directly, so an index outside 0..MAP_TOTAL_UNIT_NUM-1 throws
            // ArgumentOutOfRangeException instead of returning null.
            return _bridges[index];
        }

        /// <summary>
        /// 綁定地圖物件至空橋樑
        /// </summary>
        public void BindBridge(int index, T mapObj)
        {
            if (mapObj == null)
            {
                return;
            }
            // Position and scale are reset after reparenting, so the object is centred in its cell
            // whatever its previous parent was.
            mapObj.transform.SetParent(_bridges[index].transform, false);
            mapObj.transform.localPosition = Vector3.zero;
            mapObj.transform.localScale = Vector3.one;
            mapObj.transform.ExSetLowestOrder();
        }

        /// <summary>
        /// 刷新資料
        /// </summary>
        public virtual void UpdateData() { }

        /// <summary>
        /// 新增地圖物件
        /// </summary>
        public void AddObj(int index, T mapObj)
        {
            // A null object or an occupied index is silently ignored; the object is then neither
            // recorded nor moved.
            if (mapObj != null && !IsHaveMapObj(index))
            {
                mapObj.Index = index;
                _objs.Add(index, mapObj);
                BindBridge(index, mapObj);
            }
        }

        /// <summary>
        /// 新增地圖物件 (刷新動畫)
        /// </summary>
        public IEnumerator AddObjWithAnim(int index, T mapObj)
        {
            if (mapObj != null && !IsHaveMapObj(index))
            {
                mapObj.Index = index;
                _objs.Add(index, mapObj);
                BindBridge(index, mapObj);
                // The object is deactivated after binding and the caller gets AddAnim's routine to
                // run; nothing in this method reactivates it.
                mapObj.gameObject.SetActive(false);
                return mapObj.AddAnim();
            }
            else
            {
                // Returning an empty routine lets callers yield the result in every case.
                return new EmptyRoutine();
            }
        }

        /// <summary>
        /// 新增地圖物件 (綁定地圖物件至空橋樑前，只在 List 內移動物件)
        /// </summary>
        public void AddObjWeak(int index, T mapObj)
        {
            // The object is not reparented; it stays under its current parent until BindBridge is
            // called for this index.
            if (mapObj != null && !IsHaveMapObj(index))
            {
                mapObj.Index = index;
                _objs.Add(index, mapObj);
            }
        }

        /// <summary>
        /// 移除地圖物件
        /// </summary>
        public void RemoveObj(int index)
        {
            if (IsHaveMapObj(index))
            {
                T mapObj = _objs[index];
                // The entry is removed before Destroy, so lookups report the cell as empty
                // immediately.
                _objs.Remove(index);
                Destroy(mapObj.gameObject);
            }
        }

        /// <summary>
        /// 移除地圖物件 (刷新動畫)
        /// </summary>
        public IEnumerator RemoveObjWithAnim(int index)
        {
            if (IsHaveMapObj(index))
            {
                T mapObj = _objs[index];
                // The entry is removed before the removal animation plays, so during the animation
                // the cell already counts as empty and can accept a new object.
                _objs.Remove(index);
                yield return CoroutineV2.Single(mapObj.RemoveAnim());
                Destroy(mapObj.gameObject);
            }
        }

        /// <summary>
        /// 移除地圖物件 (綁定地圖物件至空橋樑前，只在 List 內移動物件)
        /// </summary>
        public T RemoveObjWeak(int index)
        {
            if (IsHaveMapObj(index))
            {
                T mapObj = _objs[index];
                _objs.Remove(index);
                // The returned object is not destroyed and is no longer tracked here; the caller
                // decides what happens to it.
                return mapObj;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 地圖物件查詢
        /// </summary>
        public bool IsHaveMapObj(int index)
        {
            return _objs.ContainsKey(index);
        }

        /// <summary>
        /// 取得地圖物件
        /// </summary>
        public T GetMapObj(int index)
        {
            if (IsHaveMapObj(index))
            {
                return _objs[index];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 取得地圖物件群
        /// </summary>
        public List<T> GetMapObjs(List<int> indexGroup)
        {
            List<T> arr = new List<T>();
            if (indexGroup != null)
            {
                for (int i = 0; i < indexGroup.Count; i++)
                {
                    T block = GetMapObj(indexGroup[i]);
                    if (block != null)
                    {
                        arr.Add(block);
                    }
                }
            }
            return arr;
        }

        /// <summary>
        /// 取得地圖上所有地圖物件
        /// </summary>
        public List<T> GetAllMapObj()
        {
            // The result follows dictionary enumeration order, not ascending cell index.
            return _objs.Select(data => data.Value).ToList();
        }

        /// <summary>
        /// 方向性移動
        /// </summary>
        public IEnumerator Shift(DirectionType direction)
        {
            // Cells returned by MapMethod.SideIndex are emptied and their objects destroyed before
            // the remaining objects are re-keyed.
            List<int> removeIndexs = MapMethod.SideIndex(direction);
            for (int i = 0, count = removeIndexs.Count; i < count; i++)
            {
                RemoveObj(removeIndexs[i]);
            }

            Dictionary<int, T> moveObjs = new Dictionary<int, T>();
            // Iterates over a copy because entries are removed inside the loop; modifying the
            // dictionary while enumerating it directly would throw.
            foreach (var data in new Dictionary<int, T>(_objs))
            {
                // The new key is the old key plus IndexShiftValue(direction); for example, an
                // offset of 7 moves the object at 10 to key 17.
                moveObjs.Add(data.Key + MapMethod.IndexShiftValue(direction), data.Value);
                // Once this loop ends _objs is empty, and the objects live only in moveObjs.
                _objs.Remove(data.Key);

                T mapObj = data.Value;
                mapObj.OnShiftObj(direction);
            }

            // During this fixed 0.9 s wait no object is in _objs, so GetMapObj returns null for
            // every cell.
            yield return new WaitForSeconds(0.9f);

            foreach (var data in moveObjs)
            {
                // AddObj reinserts each object under its new key and reparents it to that key's
                // bridge; OnShiftObjFinish runs only after this binding.
                AddObj(data.Key, data.Value);

                T mapObj = data.Value;
                mapObj.OnShiftObjFinish();
            }
        }
    }
}
