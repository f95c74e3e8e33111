/*
 * Event type the player big card uses to broadcast notifications keyed by PlayerBigCardEventType.
 */
namespace Common.UI {
    public class PlayerBigCardEvent : Event.BaseEvent<PlayerBigCardEventType> { }
}
