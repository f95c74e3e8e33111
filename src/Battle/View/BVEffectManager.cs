/*
 * Manages battle visual effects in two ways. Static Create methods load a prefab from Resources by
 * type and name, attach it under a parent and optionally destroy it after a delay. The instance
 * side keeps a pool of replayable effects per type and index: Preload fills it, GetEffect pulls an
 * idle instance or loads a new one, and the Trail, Hurt and AddBuffer coroutines place and run an
 * effect, wait, then return it deactivated to the pool. Initial must run before any pooled call,
 * since it creates the dictionary.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

namespace Battle.View
{
    ///<summary>
    ///戰鬥特效管理
    ///</summary>
    public class BVEffectManager : BVBaseManager
    {
        /// <summary>
        /// Pool of idle effects keyed by ToSreachIndex; each list holds inactive instances ready to
        /// replay.
        /// </summary>
        private Dictionary<int, List<GameObject>> _redayEffect;

        public override void Initial()
        {
            _redayEffect = new Dictionary<int, List<GameObject>>();
        }

        /// <summary>
        /// Only empties the dictionary; the pooled GameObjects are not destroyed here.
        /// </summary>
        public override void Delect()
        {
            _redayEffect.Clear();
        }

        public override IEnumerator Preload()
        {
            // Preloads one instance of each combination: Hurt and Trail for two kinds times four
            // attributes, plus good and bad buffers, 18 in all. Loading is synchronous, so the
            // coroutine ends on its first step.
            PreloadEffect(BattleEffectType.Hurt, ToIndex(EffectHurtKind.NormalSmall, PlayerAttribute.Blue));
            PreloadEffect(BattleEffectType.Hurt, ToIndex(EffectHurtKind.NormalSmall, PlayerAttribute.Red));
            PreloadEffect(BattleEffectType.Hurt, ToIndex(EffectHurtKind.NormalSmall, PlayerAttribute.Green));
            PreloadEffect(BattleEffectType.Hurt, ToIndex(EffectHurtKind.NormalSmall, PlayerAttribute.Yellow));
            PreloadEffect(BattleEffectType.Hurt, ToIndex(EffectHurtKind.NormalBig, PlayerAttribute.Blue));
            PreloadEffect(BattleEffectType.Hurt, ToIndex(EffectHurtKind.NormalBig, PlayerAttribute.Red));
            PreloadEffect(BattleEffectType.Hurt, ToIndex(EffectHurtKind.NormalBig, PlayerAttribute.Green));
            PreloadEffect(BattleEffectType.Hurt, ToIndex(EffectHurtKind.NormalBig, PlayerAttribute.Yellow));

            PreloadEffect(BattleEffectType.Trail, ToIndex(EffectTrailKind.NormalSmall, PlayerAttribute.Blue));
            PreloadEffect(BattleEffectType.Trail, ToIndex(EffectTrailKind.NormalSmall, PlayerAttribute.Red));
            PreloadEffect(BattleEffectType.Trail, ToIndex(EffectTrailKind.NormalSmall, PlayerAttribute.Green));
            PreloadEffect(BattleEffectType.Trail, ToIndex(EffectTrailKind.NormalSmall, PlayerAttribute.Yellow));
            PreloadEffect(BattleEffectType.Trail, ToIndex(EffectTrailKind.NormalBig, PlayerAttribute.Blue));
            PreloadEffect(BattleEffectType.Trail, ToIndex(EffectTrailKind.NormalBig, PlayerAttribute.Red));
            PreloadEffect(BattleEffectType.Trail, ToIndex(EffectTrailKind.NormalBig, PlayerAttribute.Green));
            PreloadEffect(BattleEffectType.Trail, ToIndex(EffectTrailKind.NormalBig, PlayerAttribute.Yellow));

            PreloadEffect(BattleEffectType.AddBuffer, ToIndex(EffectBufferKind.Good));
            PreloadEffect(BattleEffectType.AddBuffer, ToIndex(EffectBufferKind.Bad));

            yield break;
        }

        /// <summary>
        /// Instance wrappers attach to this manager's own GameObject; the default form uses the
        /// origin and unit scale.
        /// </summary>
        public IEnumerator AddDefaultEffect(BattleEffectType type, string name, float playTime, System.Action<GameObject> callBack = null)
        {
            return Create(gameObject, type, name, playTime, Vector3.zero, Vector3.one, callBack);
        }

        public IEnumerator AddEffect(BattleEffectType type, string name, float playTime, Vector3 pos, Vector3 size, System.Action<GameObject> callBack = null)
        {
            return Create(gameObject, type, name, playTime, pos, size, callBack);
        }

        public IEnumerator AddEffect(GameObject sourceEffect, float playTime, Vector3 pos, Vector3 size, System.Action<GameObject> callBack = null)
        {
            return Create(gameObject, sourceEffect, playTime, pos, size, callBack);
        }

        public static GameObject GetEffectRes(BattleEffectType type, string name)
        {
            // The type's enum name forms the folder, e.g. Hurt with name "Hit" gives
            // "Battle/Effect/Hurt/Hit"; a missing resource is logged with its path and null is
            // returned.
            string path = "Battle/Effect/" + type + "/" + name;
            GameObject res = Resources.Load(path, typeof(GameObject)) as GameObject;
            if (res == null)
            {
                DebugEx.LogError(path);
            }
            return res;
        }

        public static IEnumerator CreateDefault(GameObject parent, BattleEffectType type, string name, float playTime,
            System.Action<GameObject> callBack = null)
        {
            return Create(parent, type, name, playTime, Vector3.zero, Vector3.one, callBack);
        }

        public static IEnumerator Create(GameObject parent, BattleEffectType type, string name, float playTime,
            Vector3 pos, Vector3 size, System.Action<GameObject> callBack = null)
        {
            return Create(parent, GetEffectRes(type, name), playTime, pos, size, callBack);
        }

        public static IEnumerator Create(GameObject parent, GameObject sourceEffect, float playTime,
            Vector3 pos, Vector3 size, System.Action<GameObject> callBack = null)
        {
            // The effect is added as a child of parent, and its z is forced to 0 whatever pos.z
            // is.
            var supportEffect = parent.ExAddChild(sourceEffect);
            supportEffect.transform.localPosition = new Vector3(pos.x, pos.y, 0);
            supportEffect.transform.localScale = size;
            if (callBack != null)
            {
                callBack(supportEffect);
            }
            // With playTime 0 or less the coroutine ends at once and the effect is left in place,
            // so the caller keeps it through callBack.
            if (playTime > 0)
            {
                yield return new WaitForSeconds(playTime);
                Destroy(supportEffect);
            }
        }

        private int ToIndex(EffectHurtKind kind, PlayerAttribute attribute)
        {
            // Packs kind and attribute into one number, e.g. kind 1 and attribute 2 give 12; keys
            // stay distinct only while attribute values are below 10.
            return (int)kind * 10 + (int)attribute;
        }

        private int ToIndex(EffectTrailKind kind, PlayerAttribute attribute)
        {
            return (int)kind * 10 + (int)attribute;
        }

        private int ToIndex(EffectBufferKind kind)
        {
            return (int)kind;
        }

        private int ToSreachIndex(BattleEffectType type, int effectIndex)
        {
            // Puts the effect type in the thousands, e.g. type 2 with index 12 gives 2012, so
            // indexes must stay below 1000 to keep types apart.
            return (int)type * 1000 + effectIndex;
        }

        /// <summary>
        /// 讀取特效(載回來的第一次需要暖機)
        /// </summary>
        private GameObject LoadEffect(BattleEffectType type, int index)
        {
            // {0} is the type name used twice, e.g. Hurt with index 12 loads
            // "Battle/Effect/Hurt/EffectHurt_12", so prefab names must follow the ToIndex
            // numbering.
            string path = string.Format("Battle/Effect/{0}/Effect{0}_{1}", type, index);
            GameObject res = Resources.Load(path, typeof(GameObject)) as GameObject;
            if (res != null)
            {
                GameObject loadEffect = NsEffectManager.CreateReplayEffect(res);
                if (loadEffect != null)//因為k條件銷毀的話，可能load出來是null
                {
                    //暖機
                    loadEffect.transform.SetParent(BController.Effect3DLayer.transform, false);
                    return loadEffect;
                }
            }
            return null;
        }

        private void PreloadEffect(BattleEffectType type, int index)
        {
            // A failed load is skipped, leaving that combination with no pool entry until it is
            // loaded on first use.
            GameObject part = LoadEffect(type, index);
            if (part != null)
            {
                AddEffect(type, index, part);
            }
        }

        private GameObject GetHurtEffect(EffectHurtKind kind, PlayerAttribute attribute)
        {
            return GetEffect(BattleEffectType.Hurt, ToIndex(kind, attribute));
        }

        private GameObject GetTrailEffect(EffectTrailKind kind, PlayerAttribute attribute)
        {
            return GetEffect(BattleEffectType.Trail, ToIndex(kind, attribute));
        }

        private GameObject GetBufferEffect(EffectBufferKind kind)
        {
            return GetEffect(BattleEffectType.AddBuffer, ToIndex(kind));
        }

        private GameObject GetEffect(BattleEffectType type, int index)
        {
            int searchIndex = ToSreachIndex(type, index);
            // Takes the first idle instance; when the list is empty or missing a new one is
            // loaded, so the pool grows to the peak number of overlapping effects once they are
            // returned.
            if (_redayEffect.ContainsKey(searchIndex) && _redayEffect[searchIndex].Count > 0)
            {
                return _redayEffect[searchIndex].ExRemoveAt(0);
            }

            return LoadEffect(type, index);
        }

        private void AddHurtEffect(EffectHurtKind kind, PlayerAttribute attribute, GameObject effect)
        {
            AddEffect(BattleEffectType.Hurt, ToIndex(kind, attribute), effect);
        }

        private void AddTrailEffect(EffectTrailKind kind, PlayerAttribute attribute, GameObject effect)
        {
            AddEffect(BattleEffectType.Trail, ToIndex(kind, attribute), effect);
        }

        private void AddBufferEffect(EffectBufferKind kind, GameObject effect)
        {
            AddEffect(BattleEffectType.AddBuffer, ToIndex(kind), effect);
        }

        private void AddEffect(BattleEffectType type, int index, GameObject effect)
        {
            int searchIndex = ToSreachIndex(type, index);
            // Deactivated before storing so an idle effect is not shown; the list is created on
            // the first return for a key.
            effect.SetActive(false);
            if (_redayEffect.ContainsKey(searchIndex))
            {
                _redayEffect[searchIndex].Add(effect);
            }
            else
            {
                _redayEffect.Add(searchIndex, new List<GameObject>() { effect });
            }
        }

        public IEnumerator TrailToMonster(EffectTrailKind kind, PlayerAttribute attribute, Vector3 selfPos, Vector3 targetPos, Vector3 hurtPosition)
        {
            Common.Audio.PBAudio.Play(AudioID.Trail);

            // The path ends at targetPos offset by hurtPosition, with z flattened to 0.
            var targetX = targetPos.x + hurtPosition.x;
            var targetY = targetPos.y + hurtPosition.y;
            // Duration scales with distance: TrailUnitTime 0.1, distance 5 and PlayTimeRate 1 give
            // 0.5 s. The distance is measured to targetPos without the hurtPosition offset.
            var sec = BattleParam.TrailUnitTime * Vector3.Distance(selfPos, targetPos) * BattleParam.PlayTimeRate;

            // The debug override replaces kind and attribute before the lookup, and the same
            // values are used when returning, so the effect goes back to the pool it came from.
            if (DebugEffectSetting.USE.IsOpen)
            {
                kind = (EffectTrailKind)DebugEffectSetting.USE.TrailKind;
                attribute = DebugEffectSetting.USE.TrailAttribute;
            }

            var effect = GetTrailEffect(kind, attribute);
            if (effect != null)
            {
                effect.transform.position = selfPos;
                effect.transform.LookAt(new Vector3(effect.transform.position.x, effect.transform.position.y, 0));
                // DOTween path with a single waypoint, Catmull-Rom curve in full 3D at resolution
                // 10, ease-out, turning to face along the path.
                effect.transform.DOPath(new[] { new Vector3(targetX, targetY, 0) }, sec, PathType.CatmullRom, PathMode.Full3D, 10).SetEase(Ease.OutSine).SetLookAt(1);
                NsEffectManager.RunReplayEffect(effect);
                // Waits the tween's own duration, so the effect is pooled only after its flight
                // ends.
                yield return new WaitForSeconds(sec);
                AddTrailEffect(kind, attribute, effect);
            }
        }

        public IEnumerator TrailToPlayer(EffectTrailKind kind, PlayerAttribute attribute, Vector3 selfPos, Vector3 targetPos)
        {
            Common.Audio.PBAudio.Play(AudioID.Trail);

            if (DebugEffectSetting.USE.IsOpen)
            {
                kind = (EffectTrailKind)DebugEffectSetting.USE.TrailKind;
                attribute = DebugEffectSetting.USE.TrailAttribute;
            }

            var sec = BattleParam.TrailUnitTime * Vector3.Distance(selfPos, targetPos) * BattleParam.PlayTimeRate;
            var effect = GetTrailEffect(kind, attribute);
            if (effect != null)
            {
                effect.transform.position = selfPos;
                // Unlike TrailToMonster, this faces the target directly and uses DOTween's default
                // path settings, with no hurt offset.
                effect.transform.LookAt(new Vector3(targetPos.x, targetPos.y, 0));
                effect.transform.DOPath(new[] { new Vector3(targetPos.x, targetPos.y, 0) }, sec).SetEase(Ease.OutSine).SetLookAt(1);
                NsEffectManager.RunReplayEffect(effect);
                yield return new WaitForSeconds(sec);
                AddTrailEffect(kind, attribute, effect);
            }
        }

        public IEnumerator Hurt(EffectHurtKind kind, PlayerAttribute attribute, Vector3 pos)
        {
            // The hurt sound comes from the caller's kind, before any debug override changes it.
            BController.PlayHurtAudio(kind);
            if (DebugEffectSetting.USE.IsOpen)
            {
                kind = DebugEffectSetting.USE.HurtKind;
                attribute = DebugEffectSetting.USE.HurtAttribute;
            }

            var effect = GetHurtEffect(kind, attribute);
            if (effect != null)
            {
                // Uses localPosition, so pos is relative to the effect layer set in LoadEffect.
                effect.transform.localPosition = new Vector3(pos.x, pos.y, 0);
                NsEffectManager.RunReplayEffect(effect);
                // Hurt effects are held a fixed 0.5 s and buffer effects 1 s, neither scaled by
                // PlayTimeRate.
                yield return new WaitForSeconds(0.5f);
                AddHurtEffect(kind, attribute, effect);
            }
        }

        public IEnumerator AddBuffer(EffectBufferKind kind, Vector3 pos, Vector3 size)
        {
            // Buffer effects have no debug override, so kind drives both the sound and the pool
            // key.
            BController.PlayBuffAudio(kind);
            var effect = GetBufferEffect(kind);
            if (effect != null)
            {
                effect.transform.localPosition = new Vector3(pos.x, pos.y, 0);
                effect.transform.localScale = size;
                NsEffectManager.RunReplayEffect(effect);
                yield return new WaitForSeconds(1f);
                AddBufferEffect(kind, effect);
            }
        }
    }
}
