/*
 * Pools floating tip objects (hurt, critical, restore, gas, miss) in lists keyed by BattleTipKind.
 * GetTip reuses a pooled tip or loads the kind's prefab from Resources and instantiates it as a
 * child. Create places the tip, applies an optional setup callback, shows it, waits
 * BattleParam.TipLifeTime, and then deactivates it and returns it to the pool; when the lifetime
 * is zero or less the tip is never returned and stays active. The public methods play their sound
 * when called and hand back Create's coroutine, which the caller has to run. Initial must precede
 * use, and Delect empties the pool without destroying the tip objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Common.Audio;

namespace Battle.View
{
    public class BVTipManager : BVBaseManager
    {
        /// <summary>
        /// Holds only inactive tips waiting for reuse; active tips are not tracked here.
        /// </summary>
        private Dictionary<BattleTipKind, List<BVTip>> _redayTip;

        public override void Initial()
        {
            _redayTip = new Dictionary<BattleTipKind, List<BVTip>>();
        }

        public override void Delect()
        {
            _redayTip.Clear();
        }

        /// <summary>
        /// 取得Tip物件
        /// </summary>
        /// <param name="kind"></param>
        /// <returns></returns>
        private BVTip GetTip(BattleTipKind kind)
        {
            if (_redayTip.ContainsKey(kind) && _redayTip[kind].Count > 0)
            {
                // Takes the oldest pooled tip of this kind and reactivates it.
                BVTip tip = _redayTip[kind].ExRemoveAt(0);
                tip.gameObject.SetActive(true);
                return tip;
            }
            else
            {
                // 建立Tip物件
                string path = string.Format("Battle/Tip/BVEffectTip_{0}", kind.ToString());
                // For kind Hurt the path is "Battle/Tip/BVEffectTip_Hurt". A new tip enters the
                // pool only after Create returns it through AddTip.
                GameObject source = Resources.Load(path, typeof(GameObject)) as UnityEngine.GameObject;
                GameObject tipObj = gameObject.ExAddChild(source, null, true);
                return tipObj.GetComponent<BVTip>();
            }
        }

        /// <summary>
        /// 增加Tip物件
        /// </summary>
        /// <param name="kind"></param>
        /// <param name="tip"></param>
        private void AddTip(BattleTipKind kind, BVTip tip)
        {
            // Deactivating the tip before pooling it is what TryFindActiveTip and
            // TryFindAllActiveTips rely on to tell idle tips from shown ones.
            tip.gameObject.SetActive(false);

            if (_redayTip.ContainsKey(kind))
            {
                _redayTip[kind].Add(tip);
            }
            else
            {
                _redayTip.Add(kind, new List<BVTip>() { tip });
            }
        }

        /// <summary>
        /// 建立提示
        /// </summary>
        /// <param name="kind"></param>
        /// <param name="point"></param>
        /// <param name="hipPoint"></param>
        /// <param name="callBack"></param>
        private IEnumerator Create(BattleTipKind kind, GameObject point, HipPointType hipPoint, Action<BVTip> callBack = null)
        {
            // 取得物件
            BVTip tip = GetTip(kind);
            // Copies the target's world position into the tip's local position and the target's
            // local scale into the tip's scale.
            tip.transform.localPosition = point.transform.position;
            tip.transform.localScale = point.transform.localScale;

            // 強制修正物件
            if (callBack != null)
            {
                // The callback runs before ShowTip, so values such as the number are set before
                // the tip appears.
                callBack(tip);
            }

            // 設置圖示
            tip.ShowTip(HipPointMethod.GetHurtTipName(hipPoint));

            // 如果生命週期大於0則建立物件後放回集合
            if (BattleParam.TipLifeTime > 0)
            {
                // 生命時間
                yield return new WaitForSeconds(BattleParam.TipLifeTime);

                // 加回物件
                AddTip(kind, tip);
            }
        }

        /// <summary>
        /// 取得啟動中的Tip
        /// </summary>
        /// <returns></returns>
        public BVTip TryFindActiveTip()
        {
            // Passing true includes inactive children, and the activeSelf check then returns the
            // first tip being shown, or null if none is.
            foreach (BVTip tip in gameObject.GetComponentsInChildren<BVTip>(true))
            {
                if (tip.gameObject.activeSelf)
                {
                    return tip;
                }
            }

            return null;
        }

        /// <summary>
        /// 取得所有啟動中的Tip
        /// </summary>
        /// <returns></returns>
        public List<BVTip> TryFindAllActiveTips()
        {
            // Collects every tip being shown; the list is empty when none are.
            List<BVTip> tips = new List<BVTip>();

            foreach (BVTip tip in gameObject.GetComponentsInChildren<BVTip>(true))
            {
                if (tip.gameObject.activeSelf)
                {
                    tips.Add(tip);
                }
            }

            return tips;
        }

        /// <summary>
        /// 普通傷害提示
        /// </summary>
        /// <param name="point"></param>
        /// <param name="hipPoint"></param>
        /// <param name="number"></param>
        /// <param name="attribute"></param>
        /// <returns></returns>
        public IEnumerator Hurt(GameObject point, HipPointType hipPoint, int number, PlayerAttribute attribute, Battle.Data.RelationType attributeRelation)
        {
            // The sound plays when Hurt is called, even if the returned coroutine is never run,
            // because this method returns Create's enumerator instead of yielding.
            PBAudio.Play(AudioID.Tip_Hurt);
            return Create(BattleTipKind.Hurt, point, hipPoint, (x) =>
            {
                // The number, attribute and relation are set only if the pooled tip is a
                // BVNumberTip; other tip types show without a number.
                if (x.ExIsFrom(typeof(BVNumberTip)))
                {
                    ((BVNumberTip)x).SetTip(number, attribute , attributeRelation);
                }
            });
        }

        /// <summary>
        /// 爆擊傷害提示
        /// </summary>
        /// <param name="point"></param>
        /// <param name="hipPoint"></param>
        /// <param name="number"></param>
        /// <returns></returns>
        public IEnumerator Critical(GameObject point, HipPointType hipPoint, int number)
        {
            // The critical tip gets the number with false and no attribute or relation.
            PBAudio.Play(AudioID.Tip_Critical);
            return Create(BattleTipKind.HurtCritical, point, hipPoint, (x) =>
            {
                if (x.ExIsFrom(typeof(BVNumberTip)))
                {
                    ((BVNumberTip)x).SetTip(number, false);
                }
            });
        }

        /// <summary>
        /// 回血提示
        /// </summary>
        /// <param name="point"></param>
        /// <param name="hipPoint"></param>
        /// <param name="number"></param>
        /// <returns></returns>
        public IEnumerator Restore(GameObject point, HipPointType hipPoint, int number)
        {
            PBAudio.Play(AudioID.Tip_Restore);
            // Restore passes false like Critical; only Gas passes true.
            return Create(BattleTipKind.Restore, point, hipPoint, (x) =>
            {
                if (x.ExIsFrom(typeof(BVNumberTip)))
                {
                    ((BVNumberTip)x).SetTip(number, false);
                }
            });
        }

        /// <summary>
        /// 氣值回復提示
        /// </summary>
        /// <param name="point"></param>
        /// <param name="hipPoint"></param>
        /// <param name="number"></param>
        /// <returns></returns>
        public IEnumerator Gas(GameObject point, HipPointType hipPoint, int number)
        {
            // Unlike the other tips, Gas plays no sound.
            return Create(BattleTipKind.Gas, point, hipPoint, (x) =>
            {
                if (x.ExIsFrom(typeof(BVNumberTip)))
                {
                    ((BVNumberTip)x).SetTip(number, true);
                }
            });
        }

        public IEnumerator Miss(GameObject point, HipPointType hipPoint)
        {
            PBAudio.Play(AudioID.Tip_Miss);
            // A miss tip has no number, so it needs no setup callback.
            return Create(BattleTipKind.HurtMiss, point, hipPoint, null);
        }
    }
}
