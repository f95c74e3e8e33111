/*
 * Attaches a status effect (buffer) to the target as a battle action result. Run() reads the table
 * row for Id. For action 0 it builds the buffer with BDBaseBuffer.Create from ParamA, the target
 * and ParamB, then passes it to Run(BDBaseBuffer), which attaches and records it.
 */
using System.Collections.Generic;

namespace Battle.Data
{
    /// <summary> 動作 : 上狀態 </summary>
    public class BDAddBufferResult : BDBaseActionResult
    {
        public BDAddBufferResult(int id, IBDActionObj selfObj, BDConditionParam param, List<BDPassive> exPassive, bool checkPassive)
            : base(id, selfObj, param, exPassive, checkPassive) { }

        #region 資料區
        /// <summary> 動作種類 </summary>
        public override BattleActionKind Kind { get { return BattleActionKind.AddBuffer; } }
        /// <summary> 附加的狀態 </summary>
        public BDBaseBuffer Buffer { get; private set; }
        #endregion 資料區

        public override void Run()
        {
            var row = Row;
            switch (row.Action)
            {
                default:
                    // Any action code other than 0 throws, so a new table action code needs its
                    // own case here.
                    throw new System.NotSupportedException("尚未定義的加Buffer動作 : " + row.Action);
                case 0:
                    Run(BDBaseBuffer.Create(row.ParamA, TargetObj, row.ParamB));
                    break;
            }
        }

        public void Run(BDBaseBuffer buffer)
        {
            TargetObj.OnAddBuffer(buffer);
            // The buffer is handed to the target and stored in every case; only IsWork depends on
            // it, and it is false when LifeTime is -1.
            IsWork = buffer.LifeTime != -1;
            Buffer = buffer;
        }
    }
}
