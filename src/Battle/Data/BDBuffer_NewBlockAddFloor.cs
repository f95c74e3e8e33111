/*
 * Good-kind buffers that carry a floor id and a count Num. The abstract base lets a caller pick
 * the first qualifying buffer from a list. BDBuffer_3 fills FloorId from its table row in
 * InitialMember and supplies a random count bounded by ParamA and ParamB.
 */
using UnityEngine;
using System.Collections.Generic;
using BufferTable = Common.Settings.TablesV3.SkillTable.BufferTable;

namespace Battle.Data
{      
    public abstract class BDBuffer_NewBlockAddFloor : BDBaseBuffer
	{      
        public BDBuffer_NewBlockAddFloor (int bufferId, IBDActionObj self, int lifeTime)
            : base(bufferId, self, lifeTime)
        {
        } 

        public override BufferType Type
        {
            get
            {
                return BufferType.NewBlockAddFloor;
            }
        }

        public override BufferKind BufKind
        {
            get
            {
                return BufferKind.Good;
            }
        }

        /// <summary>
        /// Set by subclasses in InitialMember; BDBuffer_3 takes it from ParamC.
        /// </summary>
        public int FloorId { get; protected set; }

        /// <summary>
        /// The base class returns 0; subclasses override this to give their own count.
        /// </summary>
        public virtual int Num
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Every element is cast, so the list must hold only BDBuffer_NewBlockAddFloor instances or
        /// the cast throws. Returns the first buffer whose IsEnough(null) passes and logs its
        /// action. Returns null for a null list or when nothing matches.
        /// </summary>
        public static BDBuffer_NewBlockAddFloor GetData(List<BDBaseBuffer> bufferDatas)
        {
            if (bufferDatas != null)
            {
                foreach (BDBaseBuffer each in bufferDatas)
                {
                    BDBuffer_NewBlockAddFloor buffer = (BDBuffer_NewBlockAddFloor)each;

                    if (buffer.IsEnough(null))
                    {
                        buffer.LogAction();

                        return buffer;
                    }
                }
            }

            return null;
        }
	}

    public class BDBuffer_3 : BDBuffer_NewBlockAddFloor
    {
        public BDBuffer_3(int bufferId, IBDActionObj self, int lifeTime)
            : base(bufferId, self, lifeTime)
        {
        }

        /// <summary>
        /// Draws a new random value on every read, passing ParamB + 1 as the upper argument.
        /// Reading it twice can give two different numbers.
        /// </summary>
        public override int Num
        {
            get
            {
                return BData.Random.GetInt(Row.ParamA, Row.ParamB + 1);
            }
        }

        protected override void InitialMember()
        {
            BufferTable.Row data = Row;

            FloorId = data.ParamC;
        }

        public override string Name
        {
            get
            {
                return (string.Format("Buffer (在新地圖產生{0}~{1}個floor {2})", Row.ParamA, Row.ParamB, FloorId));
            }
        }
    }
}
