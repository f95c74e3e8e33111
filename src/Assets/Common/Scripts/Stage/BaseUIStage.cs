/*
 * Base for UI stages, keyed by the stage id that a subclass supplies through NowSID. HideStage
 * destroys the stage with that id, and UIData looks up its UI data with it. CheckEndStage lets a
 * subclass block leaving the page by writing false into param[0].
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static Common.Data.PBDatas;
using Engine.Stage;


namespace Assets.Common.Scripts.Stage
{
    public class BaseUIStage : BaseStage 
    {
        public BaseUIStage() : base()
        {
        }

        public override IEnumerator HideStage()
        {
            StageManager.DestoryStage(NowSID);
            yield break;
        }

        public Datas.BaseUIData UIData
        {
            get
            {
                return UIDatas.UI(NowSID);
            }
        }

        public virtual SID NowSID
        {
            get
            {
                // Reading NowSID, and so UIData or HideStage, throws unless a subclass overrides
                // this property.
                throw new NotSupportedException("請設定SID");
            }
        }

        /// <summary>
        /// 可由擴充此協程，
        /// 檢查是否可以離開頁面，
        /// 並把是否可以離開的結果塞入 param[0] 指標裡面
        /// 如果 param[0] 是 true，則會清除關閉此頁面
        /// 如果 param[0] 是 false，則會停在此頁面
        /// </summary>
        /// <param name="param">
        /// param[0] : 要檢查是否可以結束頁面
        /// </param>
        public virtual IEnumerator CheckEndStage(object[] param)
        {
            // By default leaving is allowed: the assignment stores true in param[0], and that same
            // true is the coroutine's yielded value.
            yield return param[0] = true;
        }
    }
}
