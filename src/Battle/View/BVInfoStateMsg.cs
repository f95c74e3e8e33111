/*
 * Lists the buffers on a model object in a scroll list and marks which ability-rate buffers
 * actually apply. SetInfo copies and sorts the object's buffers. Then, for each UpAbilityRate
 * buffer, it keeps the one with the largest absolute UpRate for each combination of kind (passive
 * or not), raised ability and ConditionID. The scroll list then calls SetBufferBox for each row
 * index, and any rate buffer that lost to a stronger one in its group is passed on as inactive.
 * SetInfo must therefore run before rows are requested.
 */
using UnityEngine;
using Battle.Data;
using System.Collections.Generic;
using UniLinq;

namespace Battle.View
{
    public class BVInfoStateMsg : MonoBehaviour
    {
        [HeavyDutyInspector.Comment("Buffer選單", HeavyDutyInspector.CommentType.Info)]
        public UnityEngine.UI.ScrollRectV2 BufferGroup;

        private List<BDBaseBuffer> _buffers = new List<BDBaseBuffer>();

        /// <summary>
        /// Strongest passive rate buffer per raised ability, then per ConditionID.
        /// </summary>
        private Dictionary<PlayerAbilityRate, Dictionary<int, BDBuffer_UpAbilityRate>> _activePassiveBuf =
            new Dictionary<PlayerAbilityRate, Dictionary<int, BDBuffer_UpAbilityRate>>(); //關聯類型/關聯ID/數值
        /// <summary>
        /// Same lookup for every buffer kind that is not Passive.
        /// </summary>
        private Dictionary<PlayerAbilityRate, Dictionary<int, BDBuffer_UpAbilityRate>> _activeNegativeBuf =
            new Dictionary<PlayerAbilityRate, Dictionary<int, BDBuffer_UpAbilityRate>>(); //關聯類型/關聯ID/數值

        public void SetInfo(BDModelObj obj, bool isBig)
        {
            _buffers.Clear();

            _activePassiveBuf.Clear();
            _activeNegativeBuf.Clear();

            var objBuffers = obj.GetAllBuffers();
            for (int i = 0; i < objBuffers.Count; ++i)
                _buffers.Add(objBuffers[i]);

            // Rows are grouped by icon, kind and condition, with the largest absolute rate first;
            // non-rate buffers use 0 for that last key.
            _buffers = _buffers.OrderBy(x => x.IconId)
                .ThenBy(x => x.BufKind)
                .ThenBy(x => x.ConditionID)
                .ThenByDescending(x => x.Type == BufferType.UpAbilityRate ? Mathf.Abs(((BDBuffer_UpAbilityRate)x).UpRate) : 0).ToList();

            foreach (var buf in _buffers)
            {
                if (buf.Type != BufferType.UpAbilityRate)
                    continue;

                var upBuf = (BDBuffer_UpAbilityRate)buf;

                var nowbuf = buf.BufKind == BufferKind.Passive ? _activePassiveBuf : _activeNegativeBuf;

                var type = upBuf.ConditionID;

                if (!nowbuf.ContainsKey(upBuf.UpAbility))
                {
                    nowbuf.Add(upBuf.UpAbility, new Dictionary<int, BDBuffer_UpAbilityRate>());
                    nowbuf[upBuf.UpAbility].Add(upBuf.ConditionID, upBuf);
                }
                else if (!nowbuf[upBuf.UpAbility].ContainsKey(upBuf.ConditionID))
                {
                    nowbuf[upBuf.UpAbility].Add(upBuf.ConditionID, upBuf);
                }
                else if (Mathf.Abs(upBuf.UpRate) > Mathf.Abs(nowbuf[upBuf.UpAbility][upBuf.ConditionID].UpRate))
                {
                    nowbuf[upBuf.UpAbility][upBuf.ConditionID] = upBuf;
                }
            }

            // Row i of the list shows _buffers[i].
            BufferGroup.itemCount = _buffers.Count;

            // Jump back to the top only when there is at least one row.
            if (BufferGroup.itemCount > 0)
                BufferGroup.ScrollToItem(0, false);

            var thisBlock = (RectTransform)transform;
            // The tall info layout places this block lower (-300) and taller (320) than the short
            // one (-130, 290).
            if (isBig)
            {
                thisBlock.localPosition = new Vector3(0, -300, 0);
                thisBlock.sizeDelta = new Vector2(700, 320);
            }
            else
            {
                thisBlock.localPosition = new Vector3(0, -130, 0);
                thisBlock.sizeDelta = new Vector2(700, 290);
            }


            gameObject.SetActive(true);
        }

        public void SetBufferBox(int index, GameObject go)
        {
            var isActive = true;
            // Buffers that are not rate buffers are always shown as active.
            if (_buffers[index].Type == BufferType.UpAbilityRate)
            {
                var upBuf = (BDBuffer_UpAbilityRate)_buffers[index];
                var nowbuf = upBuf.BufKind == BufferKind.Passive ? _activePassiveBuf : _activeNegativeBuf;
                // This is a reference comparison against the winner that SetInfo stored for the
                // same kind, ability and condition.
                if (nowbuf[upBuf.UpAbility][upBuf.ConditionID] != upBuf)
                {
                    isActive = false;
                }
            }

            go.GetComponent<BVBufferList>().SetData(_buffers[index], isActive);
        }
    }

}
