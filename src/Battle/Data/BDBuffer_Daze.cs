/*
 * Marks a unit as unable to act through a Bad-kind buffer. The static IsDaze reports whether any
 * buffer in a given list currently passes its IsEnough check when given no condition parameter.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Battle.Data
{      
    public class BDBuffer_Daze : BDBaseBuffer
	{      
        public BDBuffer_Daze (int bufferId, IBDActionObj self, int lifeTime)
            : base(bufferId, self, lifeTime)
        {
        } 

        public override BufferType Type
        {
            get
            {
                return BufferType.Daze;
            }
        }

        public override BufferKind BufKind
        {
            get
            {
                return BufferKind.Bad;
            }
        }

        public override EffectBufferKind EffectKind
        {
            get
            {
                return EffectBufferKind.Daze;
            }
        }

        public override string Name
        {
            get
            {
                return string.Format("Buffer ([暈眩]無法行動)");
            }
        }

        /// <summary>
        /// Returns true at the first buffer whose IsEnough(null) passes. A null or empty list gives
        /// false. The element types are not checked, so the caller decides which buffers the list
        /// holds.
        /// </summary>
        public static bool IsDaze(List<BDBaseBuffer> bufferDatas)
        {
            if (bufferDatas != null)
            {
                foreach (BDBaseBuffer each in bufferDatas)
                {
                    if (each.IsEnough(null))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
	}
}
