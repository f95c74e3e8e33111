/*
 * Stores a monster order id as Json; with no Show override, playback does nothing.
 */
namespace Battle
{
    public class BTrackStopMonsterFocus : BTrack
    {
        public BTrackStopMonsterFocus(int orderId)
        {
            Data = Json.Parse(orderId);
        }

        public override string ToString()
        {
            return string.Format("[怪物焦點演出]:\n{0}", Data.ToString());
        }
    }
}
