/*
 * Declares the tip event type by specializing the shared generic event base with TipDataType.
 */
using Common.Event;

namespace Assets.Tip.Scripts.Events
{
    public class TipEvents : BaseEvent<TipDataType>
    {
    }
}
