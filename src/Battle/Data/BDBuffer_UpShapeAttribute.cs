/*
 * A Good-kind buffer that raises a rate tied to one PlayerAttribute. InitialMember resolves the
 * attribute from ParamA and the rate from ParamB. The static GetRate sums the raise over a buffer
 * list for a requested attribute.
 */
using UnityEngine;
using System.Collections.Generic;
using BufferTable = Common.Settings.TablesV3.SkillTable.BufferTable;

namespace Battle.Data
{      
    public class BDBuffer_UpShapeAttribute : BDBaseBuffer
    {
        public BDBuffer_UpShapeAttribute (int bufferId, IBDActionObj self, int lifeTime)
            : base(bufferId, self, lifeTime)
        {
        } 

        public override BufferType Type
        {
            get
            {
                return BufferType.UpShapeAttribute;
            }
        }

        public override BufferKind BufKind
        {
            get
            {
                return BufferKind.Good;
            }
        }

        public PlayerAttribute Attribute { get; protected set; }

        public int UpRate { get; protected set; }

        protected override void InitialMember()
        {
            BufferTable.Row data = Row;

            // ParamA is mapped to a PlayerAttribute through SelectMethodV2.Attribute rather than
            // cast directly.
            Attribute = SelectMethodV2.Attribute((SelectAttributeType)data.ParamA);
            UpRate = data.ParamB;
        }

        public int GetRate(PlayerAttribute attribute)
        {
            if (Attribute == attribute && IsEnough(null))
            {
                LogAction();

                return UpRate;
            }

            return 0;
        }

        public override string Name
        {
            get
            {
                return string.Format("Buffer ({0}屬性拼圖產出機率提升{1}%)", Attribute, UpRate);
            }
        }

        /// <summary>
        /// Each buffer is checked with IsEnough(null) here and again inside the instance GetRate,
        /// and buffers of another attribute add 0. Example: Fire 10, Fire 15 and Water 20 queried
        /// for Fire give 25. A null list gives 0, and every element must be a
        /// BDBuffer_UpShapeAttribute for the cast.
        /// </summary>
        public static int GetRate(List<BDBaseBuffer> bufferDatas, PlayerAttribute attribute)
        {
            int rate = 0;

            if (bufferDatas != null)
            {
                foreach (BDBaseBuffer each in bufferDatas)
                {
                    if (each.IsEnough(null))
                    {
                        rate += ((BDBuffer_UpShapeAttribute)each).GetRate(attribute);
                    }
                }
            }

            return rate;
        }
    }
}
