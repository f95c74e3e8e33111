using System.Collections;
using Engine.Datas;
using UnityEngine;

namespace Engine.Stage
{
    /// <summary>
    /// Loads a stage prefab; StageControl places the copy under Parent, above OverTargetStage or
    /// below UnderTargetStage when that stage is registered.
    /// </summary>
    public class StageRequest : BaseDataRequest
    {
        public StageRequest(SID sid, GameObject parent, string resPath, int ver)
            : base(resPath, ver)
        {
            Sid = sid;
            Parent = parent;
            OverTargetStage = SID.NONE;
            UnderTargetStage = SID.NONE;
        }

        public SID Sid { get; private set; }

        public GameObject Parent { get; private set; }

        public SID OverTargetStage { get; set; }

        public SID UnderTargetStage { get; set; }

        /// <summary>
        /// A prefab that is not found leaves the request empty.
        /// </summary>
        public IEnumerator LoadStage()
        {
            GameObject prefab = Resources.Load<GameObject>(ResPath);
            if (prefab != null)
            {
                this[ResPath] = prefab;
            }
            yield break;
        }
    }
}
