using UnityEngine;

namespace MeltaRa.Effects.Trails
{
    /// <summary>
    /// 拖尾的一個點; subclasses move it each update.
    /// </summary>
    public class PCTrailPoint
    {
        public Vector3 Position;

        public virtual void Update(float deltaTime)
        {
        }
    }
}
