/*
 * Keeps a registry of live stages keyed by SID and drives their lifecycle through coroutines. A
 * stage enters the dictionary through ChangeScene (found under the root object after a scene
 * load), AddStage (instantiated from a loaded resource) or BindStage, and AwakeStage is called
 * once when it is registered. ShowStage, HideStage and RestoreStage hand back the stage's own
 * routine, or an EmptyRoutine for an unknown SID, so callers can always yield on the result.
 * RemoveStage runs the hide routine to the end and then DestoryStage ends the stage, destroys its
 * GameObject and drops the entry. The dictionary can change while these coroutines wait, so
 * AddStage and RemoveStage check HasStage again after each wait.
 */
using System.Collections;

namespace Engine.Stage.Control
{
    public class StageControl
    {
        /// <summary>
        /// StageDic {SID.Arena,Object} {SID.FighterList,Object}
        /// </summary>
        private System.Collections.Generic.Dictionary<SID, BaseStage> _stages;
        /// <summary>
        /// DefaultRootName is static, so constructing another StageControl changes the root name
        /// that every instance uses.
        /// </summary>
        public StageControl(string defaultRootName)
        {
            _stages = new System.Collections.Generic.Dictionary<SID, BaseStage>();
            DefaultRootName = defaultRootName;
        }

        public static string DefaultRootName { get; private set; }

        public IEnumerator ChangeScene(string sceneName, SID sid)
        {
            // Every registered stage gets EndStage before the dictionary is cleared, so no stage
            // entry carries over into the new scene.
            foreach (var data in _stages)
            {
                data.Value.EndStage();
            }
            _stages.Clear();
            //先loading 但實體時間的問題會拖到後面的loading時間
            yield return UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Loading"); //不加判斷,shader會有問題
            // The target scene starts loading only after the "Loading" scene has finished, because
            // each async load is yielded in turn.
            yield return UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName);

            // If no root object with DefaultRootName exists, the coroutine ends without
            // registering a stage and logs nothing.
            var canvas = UnityEngine.GameObject.Find(DefaultRootName);
            if (canvas != null)
            {
                // The stage object must be a child of the root named exactly sid.ToString(), the
                // same naming AddStage gives to the objects it creates.
                var objPrefab = canvas.transform.FindChild(sid.ToString());
                if (objPrefab == null)
                {
                    DebugEx.LogError("ChangeScene : ", sid, " is not exist");
                    yield break;
                }

                //指定stage內下載圖片 等到下載完才繼續動作
                EngineU5.DatasManagerV2.Components.PreloadImageBodys preload = objPrefab.GetComponent<EngineU5.DatasManagerV2.Components.PreloadImageBodys>();
                if (preload != null)
                {
                    // Registration waits until the stage's images have finished preloading.
                    yield return preload.PreloadAndSetImages();
                }
                var script = objPrefab.GetComponent<BaseStage>();
                if (script == null)
                {
                    DebugEx.LogError("ChangeScene : ", sid, " stage is not find BaseStage component");
                    yield break;
                }
                _stages.Add(sid, script);
                _stages[sid].AwakeStage();
            }
        }

        // 動態生成stage
        public IEnumerator AddStage(StageRequest request)
        {
            // This early check avoids loading the resource at all for a stage that is already
            // registered.
            if (HasStage(request.Sid))
                yield break;
            //創建
            var parent = request.Parent as UnityEngine.GameObject;
            // LoadStage runs to completion before the resource is read through the request's
            // ResPath indexer.
            yield return CoroutineV2.StartCoroutine(request.LoadStage());

            if (request[request.ResPath] == null)
            {
                DebugEx.LogWarning("AddStage : ", request.ResPath, " is not Resources data");
                yield break;
            }

            // Checked again because another coroutine may have registered the same SID while
            // LoadStage was running.
            if (HasStage(request.Sid))
            {
                DebugEx.LogWarning("AddStage : 重複加入一個stage : ", request.Sid);
                yield break;
            }
            var stageSourceObject = request[request.ResPath];
            DebugEx.Log(stageSourceObject.GetType());
            // The cast throws if the resource is not a GameObject; the log above prints its actual
            // type.
            var stageSource = (UnityEngine.GameObject)request[request.ResPath];
            UnityEngine.GameObject objPrefab = null;
            // Placement order: above OverTargetStage if that stage is registered, otherwise below
            // UnderTargetStage if that one is, otherwise a plain child of parent; the new object
            // is named sid.ToString() in each case.
            if (HasStage(request.OverTargetStage))
            {
                objPrefab = parent.ExAddChildAOverThenB(stageSource, _stages[request.OverTargetStage].gameObject, request.Sid.ToString());
            }
            else if (HasStage(request.UnderTargetStage))
            {
                objPrefab = parent.ExAddChildAUnderThenB(stageSource, _stages[request.UnderTargetStage].gameObject, request.Sid.ToString());
            }
            else
            {
                objPrefab = parent.ExAddChild(stageSource, request.Sid.ToString());
            }

            // 初始化階段先行壓下 包含localBattleStage
            EngineU5.DatasManagerV2.Components.PreloadImageBodys preload = objPrefab.GetComponent<EngineU5.DatasManagerV2.Components.PreloadImageBodys>();
            if (preload != null)
            {
                // The loading mask is shown only for the time spent waiting on the image preload.
                MainControl.Instance.ShowLoadingResMask();
                yield return preload.PreloadAndSetImages();
                MainControl.Instance.HideLoadingResMask();
            }
            // Third check: the preload may have yielded long enough for the same SID to be
            // registered elsewhere, in which case the new copy is destroyed rather than kept as a
            // duplicate.
            if (HasStage(request.Sid))
            {
                DebugEx.LogWarning("AddStage : 重複加入一個stage : ", request.Sid);
                UnityEngine.GameObject.Destroy(objPrefab);
                yield break;
            }
            objPrefab.SetActive(true);
            var baseStage = objPrefab.GetComponent<BaseStage>();

            if (baseStage == null)
            {
                DebugEx.LogWarning("AddStage : ", request.Sid, " stage is not find BaseStage component");
                yield break;
            }

            _stages.Add(request.Sid, baseStage);
            _stages[request.Sid].AwakeStage();
        }

        public IEnumerator ShowStage(SID targetSid, SID fromSid, object[] param)
        {
            // An EmptyRoutine instead of null lets the caller yield on the result even when the
            // SID is unknown.
            IEnumerator routine = new EmptyRoutine();
            if (HasStage(targetSid))
                routine = _stages[targetSid].ShowStage(fromSid, param);
            return routine;
        }

        public IEnumerator RemoveStage(SID sid)
        {
            if (HasStage(sid))
            {
                // The stage's hide routine is started as its own coroutine and awaited before
                // anything is destroyed.
                var routine = _stages[sid].HideStage();
                yield return CoroutineV2.StartCoroutine(routine);
                //避免HideStage樸向AppManager.Instance.CallAction時中間有被銷毀 導致2次destory相同物件
                if (HasStage(sid) == false)
                {
                    DebugEx.LogWarning("發生重複移除stage : ", sid);
                    yield break;
                }

                DestoryStage(sid);
            }
        }

        public IEnumerator HideStage(SID sid)
        {
            IEnumerator routine = new EmptyRoutine();
            if (HasStage(sid))
                routine = _stages[sid].HideStage();
            return routine;
        }

        /// <summary>
        /// EndStage runs while the component still exists, then the GameObject is destroyed and the
        /// entry removed; an unknown SID does nothing.
        /// </summary>
        public void DestoryStage(SID sid)
        {
            if (HasStage(sid))
            {
                _stages[sid].EndStage();
                UnityEngine.GameObject.Destroy(_stages[sid].gameObject);
                _stages.Remove(sid);
            }
        }

        public IEnumerator RestoreStage(SID targetSid, SID fromSid, object[] param)
        {
            IEnumerator enumerator = new EmptyRoutine();
            if (HasStage(targetSid))
                enumerator = _stages[targetSid].RestoreStage(fromSid, param);
            return enumerator;
        }

        // 檢查stage control是否有指定的stage啟動
        // 如果有讓此stage不要再重複開一次
        public bool HasStage(SID sid)
        {
            if (_stages.ContainsKey(sid))
                return true;
            return false;
        }

        /// <summary>
        /// Registers a stage that already exists in the scene: ExBindComponent looks up a BaseStage
        /// under the root by the name sid.ToString(), and the result goes to the two-argument
        /// overload.
        /// </summary>
        public void BindStage(SID sid)
        {
            var canvas = UnityEngine.GameObject.Find(DefaultRootName);
            if (canvas == null)
            {
                DebugEx.LogWarning("BindStage : Canvas is Null");
                return;
            }

            var stage = canvas.transform.ExBindComponent<BaseStage>(sid.ToString());
            if (stage == null)
            {
                DebugEx.LogWarning("BindStage : BaseStage <", sid, "> is Null");
                return;
            }
            BindStage(sid, stage);
        }

        /// <summary>
        /// An SID that is already registered keeps its old component and the new one is ignored, so
        /// AwakeStage runs at most once per entry.
        /// </summary>
        public void BindStage(SID sid, BaseStage baseStage)
        {
            if (!_stages.ContainsKey(sid))
            {
                _stages.Add(sid, baseStage);
                _stages[sid].AwakeStage();
            }
        }

        /// <summary>
        /// Returns null for an unregistered SID instead of throwing.
        /// </summary>
        public BaseStage GetStage(SID sid)
        {
            if (_stages.ContainsKey(sid))
                return _stages[sid];
            return null;
        }
    }
}
