/*
 * Marks poison as a bad buffer with the Poison effect, and GetHurt totals poison damage over a
 * list of buffers.
 */
using System;
using System.Collections.Generic;

namespace Battle.Data
{
    /// <summary> 將 中毒 的Buffer畫面效果搬到 <see cref="BDBaseBuffer"/> </summary>
    public class BDBuffer_Poison : BDBaseBuffer
    {
        //----------
        #region     建構
        //----------
        public BDBuffer_Poison(int bufferId, IBDActionObj self, int lifeTime) : base(bufferId, self, lifeTime) { }
        #endregion

        //----------
        #region     property
        //----------
        public override BufferType Type { get { return BufferType.Poison; } }
        public override BufferKind BufKind { get { return BufferKind.Bad; } }
        public override EffectBufferKind EffectKind { get { return EffectBufferKind.Poison; } }
        #endregion

        //----------
        #region     override members
        //----------
        public override string Name { get { return string.Format("Buffer ([中毒]每回合-2%當前兵力)"); } }
        #endregion

        //----------
        #region     static members
        //----------
        public static int GetHurt(List<BDBaseBuffer> bufferDatas)
        {
            int hurt = 0;
            // A null list yields 0 damage.
            if (bufferDatas != null)
            {
                foreach (var buffer in bufferDatas)
                {
                    // Each buffer counts only while its table condition holds, and buffer types
                    // are not checked.
                    if (buffer.IsEnough())
                    {
                        // Each active buffer adds 2 percent of its own owner's Hp via
                        // ExMultipliedByPercent. Two active buffers on one owner therefore add
                        // that amount twice.
                        hurt += buffer.Self.Hp.ExMultipliedByPercent(2);
                    }
                }
            }
            return hurt;
        }
        #endregion
    }
}
