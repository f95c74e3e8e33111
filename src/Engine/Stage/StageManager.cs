using System.Collections;
using System.Collections.Generic;
using Engine.Stage.Control;
using UnityEngine;

namespace Engine.Stage
{
    /// <summary>
    /// Switches scenes and adds stages by SID. Scene SIDs (_sceneMap) load a whole scene, other
    /// SIDs load their prefab from _stageFileMap. Recorded switches form a stack that
    /// RestoreLastScene walks back.
    /// </summary>
    public class StageManager
    {
        private class StageRecord
        {
            public SID Sid;
            public object[] Param;
        }

        protected static Dictionary<SID, string> _stageFileMap;
        protected static Dictionary<SID, string> _sceneMap;

        private static StageControl _stageControl;
        private static Dictionary<SID, int> _bundleVerMap;
        private static List<StageRecord> _stageStack;

        public static SID GetNowSceneSID { get; private set; }

        public static void Initialize(string defaultRootName, SID defaultSID = SID.NONE)
        {
            _stageControl = new StageControl(defaultRootName);
            _stageFileMap = new Dictionary<SID, string>();
            _sceneMap = new Dictionary<SID, string>();
            _bundleVerMap = new Dictionary<SID, int>();
            _stageStack = new List<StageRecord>();
            GetNowSceneSID = defaultSID;
        }

        /// <summary>
        /// Loads the scene of sid, then shows its stage with param. The record is pushed after the
        /// stage's AwakeStage, so a stage that clears the stack there becomes its root.
        /// </summary>
        public static IEnumerator ChangeScene(SID sid, object[] param = null, bool isRecord = true)
        {
            if (!_sceneMap.ContainsKey(sid))
            {
                DebugEx.LogError("ChangeScene : ", sid, " is not a scene");
                yield break;
            }
            SID fromSid = GetNowSceneSID;
            yield return CoroutineV2.StartCoroutine(_stageControl.ChangeScene(_sceneMap[sid], sid));
            GetNowSceneSID = sid;
            if (isRecord)
            {
                _stageStack.Add(new StageRecord { Sid = sid, Param = param });
            }
            yield return CoroutineV2.StartCoroutine(_stageControl.ShowStage(sid, fromSid, param));
        }

        /// <summary>
        /// Leaves the newest record. Stages recorded inside the current scene go with it; the scene
        /// below them is restored in place when it is the current one, or loaded again with its
        /// recorded param (or param when given).
        /// </summary>
        public static IEnumerator RestoreLastScene(object[] param = null)
        {
            if (_stageStack.Count < 2)
            {
                DebugEx.LogWarning("RestoreLastScene : no scene to go back to");
                yield break;
            }
            SID fromSid = Pop().Sid;
            while (_stageStack.Count > 0 && !_sceneMap.ContainsKey(_stageStack[_stageStack.Count - 1].Sid))
            {
                Pop();
            }
            if (_stageStack.Count == 0)
            {
                yield break;
            }
            StageRecord last = _stageStack[_stageStack.Count - 1];
            if (param == null)
            {
                param = last.Param;
            }
            if (last.Sid == GetNowSceneSID)
            {
                yield return CoroutineV2.StartCoroutine(_stageControl.RestoreStage(last.Sid, fromSid, param));
            }
            else
            {
                Pop();
                yield return CoroutineV2.StartCoroutine(ChangeScene(last.Sid, param, true));
            }
        }

        /// <summary>
        /// Adds the prefab stage of sid under parent (a stage already there is kept) and shows it
        /// with param.
        /// </summary>
        public static IEnumerator AddStage(GameObject parent, SID sid, object[] param = null, bool isRecord = true)
        {
            if (!_stageFileMap.ContainsKey(sid))
            {
                DebugEx.LogError("AddStage : ", sid, " has no prefab path");
                yield break;
            }
            var request = new StageRequest(sid, parent, _stageFileMap[sid], GetBundleVer(sid));
            yield return CoroutineV2.StartCoroutine(_stageControl.AddStage(request));
            if (!_stageControl.HasStage(sid))
            {
                yield break;
            }
            SID fromSid = NowSID;
            if (isRecord)
            {
                _stageStack.Add(new StageRecord { Sid = sid, Param = param });
            }
            yield return CoroutineV2.StartCoroutine(_stageControl.ShowStage(sid, fromSid, param));
        }

        public static IEnumerator ShowStage(SID sid, object[] param = null)
        {
            return _stageControl.ShowStage(sid, NowSID, param);
        }

        public static IEnumerator HideStage(SID sid)
        {
            return _stageControl.HideStage(sid);
        }

        public static void DestoryStage(SID sid)
        {
            _stageControl.DestoryStage(sid);
        }

        public static bool HasStage(SID sid)
        {
            return _stageControl.HasStage(sid);
        }

        public static BaseStage GetStage(SID sid)
        {
            return _stageControl.GetStage(sid);
        }

        /// <summary>
        /// Registers a stage that is already in the scene; a scene stage also becomes the current
        /// scene.
        /// </summary>
        public static void BindStage(SID sid, BaseStage stage)
        {
            _stageControl.BindStage(sid, stage);
            if (_sceneMap.ContainsKey(sid))
            {
                GetNowSceneSID = sid;
            }
        }

        public static void ClearStageStack()
        {
            _stageStack.Clear();
        }

        public static void SetBundleVer(SID sid, int ver)
        {
            _bundleVerMap[sid] = ver;
        }

        public static void ClearBundleVer()
        {
            _bundleVerMap.Clear();
        }

        /// <summary>
        /// Version 1 (the default) means the prefab comes from Resources.
        /// </summary>
        private static int GetBundleVer(SID sid)
        {
            int ver;
            return _bundleVerMap.TryGetValue(sid, out ver) ? ver : 1;
        }

        private static SID NowSID
        {
            get { return _stageStack.Count > 0 ? _stageStack[_stageStack.Count - 1].Sid : GetNowSceneSID; }
        }

        private static StageRecord Pop()
        {
            StageRecord record = _stageStack[_stageStack.Count - 1];
            _stageStack.RemoveAt(_stageStack.Count - 1);
            return record;
        }
    }
}
