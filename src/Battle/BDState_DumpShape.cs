/*
 * Handles throwing away a shape. UpdateData counts the dump in the battle record and builds a
 * removal track from the box type and index in param. UpdateView then plays the dump sound, the
 * removal animation and the dump message, in that order.
 */
using System.Collections;
using Common.Audio;

namespace Battle
{
    public class BDState_DumpShape : BDBaseState
    {
        #region Fields

        private BTrackRemoveShape _trackRemoveShape;

        #endregion

        #region Constructors

        public BDState_DumpShape()
        {
        }

        #endregion

        #region Implement BDBaseState

        /// <summary>
        /// param must hold the box type as an int at 0 and the shape index at 1; UpdateView and
        /// ToString use the track built here, so this must run first.
        /// </summary>
        public override void UpdateData(Json param = null)
        {
            BData.Record.DumpNum += 1;
            _trackRemoveShape = new BTrackRemoveShape(
                (Data.BattleBoxType)(int)param[0],
                (int)param[1]);
        }

        public override string ToString()
        {
            return string.Format(TipSolor("[移除拼圖]") + "\n{0}",
                _trackRemoveShape.ToString());
        }

        public override IEnumerator UpdateView()
        {
            // play sound
            PBAudio.Play(AudioID.Puzzle_Dump);

            yield return CoroutineV2.Single(_trackRemoveShape.Show());
            yield return CoroutineV2.Single(BController.BattleMsgManager.ShowMsg(
                Battle.View.BattleMsgType.DumpSkillCheckMsg,
                null)).Start();
        }

        #endregion
    }
}
