/*
 * Places a shape from the box onto the map. UpdateData builds a put-down track and a removal track
 * for the same box type and index. UpdateView plays the placement and then the removal from the
 * box, in series. The next state collects gas from the placement.
 */
using System.Collections.Generic;

namespace Battle
{
    using System.Collections;
    using Common.Audio;
    using Data;

    public class BDState_PutDownShape : BDBaseState
    {
        #region Fields

        private BTrackPutDownShape _trackPutDownShape;
        private BTrackRemoveShape _trackRemoveShape;

        #endregion

        #region Constructors

        public BDState_PutDownShape()
        {

        }

        #endregion

        #region Properties

        public override BattleStateType GoToNextState
        {
            get
            {
                return BattleStateType.CollectionGasByPutDown;
            }
        }

        #endregion

        #region Implement BDBaseState

        /// <summary>
        /// param holds the box type as an int at 0, the shape index at 1 and, at 2, the map
        /// distance, which is passed unchanged to the put-down track.
        /// </summary>
        public override void UpdateData(Json param = null)
        {
            IsUpdate = true;

            var type = (BattleBoxType)(int)param[0];
            var index = (int)param[1];
            var mapDistance = param[2];
            _trackPutDownShape = new BTrackPutDownShape(type, index, mapDistance);
            _trackRemoveShape = new BTrackRemoveShape(type, index);

        }

        public override string ToString()
        {
            return string.Format(TipSolor("[放下拼圖]") + "\n{0}",
                _trackPutDownShape.ToString());
        }

        public override IEnumerator UpdateView()
        {
            return CoroutineV2.Serial(_trackPutDownShape.Show(), _trackRemoveShape.Show());
        }

        #endregion
    }
}
