/*
 * Grants a passive skill through a buffer. A subclass builds the BDPassive in InitialMember.
 * GetPassive releases it only when both the passive's timing check and the buffer's own condition
 * pass. The static GetPassives gathers every released passive from a buffer list.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Battle.Data
{      
    public class BDBuffer_Passive : BDBaseBuffer
	{      
        /// <summary>
        /// Stays null in the base class. A subclass must assign it before GetPassive or Name is
        /// used, since both dereference it.
        /// </summary>
        protected BDPassive _passive;

        public BDBuffer_Passive(int bufferId, IBDActionObj self, int lifeTime)
            : base(bufferId, self, lifeTime)
        {
        } 

        public override BufferType Type
        {
            get
            {
                return BufferType.Passive;
            }
        }

        public override BufferKind BufKind
        {
            get
            {
                return BufferKind.Good;
            }
        }

        public BDPassive GetPassive(List<TimingType> timingTypes, BDConditionParam param)
        {
            // The && short-circuits, so the buffer's IsEnough(param) is only evaluated when the
            // passive accepts the timing types. The action is logged only on success.
            if (_passive.IsEnough(timingTypes) && IsEnough(param))
            {
                LogAction();

                return _passive;
            }

            return null;
        }

        public override string Name
        {
            get
            {
                return string.Format("Buffer (添增被動技類型:{0})", _passive.Describe());
            }
        }

        /// <summary>
        /// Never returns null: a null list or no matches gives an empty list. Each element is cast
        /// to BDBuffer_Passive, so the list must hold only that type.
        /// </summary>
        public static List<BDPassive> GetPassives(List<BDBaseBuffer> bufferDatas, List<TimingType> timingTypes, BDConditionParam param)
        {
            List<BDPassive> passives = new List<BDPassive>();

            if (bufferDatas != null)
            {
                foreach (BDBaseBuffer each in bufferDatas)
                {
                    BDBuffer_Passive buffer = (BDBuffer_Passive)each;
                    BDPassive passive = buffer.GetPassive(timingTypes, param);

                    if (passive != null)
                    {
                        passives.Add(passive);
                    }
                }
            }

            return passives;
        }
	}

    public class BDBuffer_1 : BDBuffer_Passive
    {
        public BDBuffer_1(int bufferId, IBDActionObj self, int lifeTime)
            : base(bufferId, self, lifeTime)
        {
        }

        protected override void InitialMember()
        {
            // ParamA selects which passive is created for Self.
            _passive = BDPassive.Create(Row.ParamA, Self);
        }
    }
}
