/*
 * Battle event keyed by BattleEventType; it adds nothing to the generic base event.
 */
using Common.Event;

public class BattleEvent : BaseEvent<BattleEventType>
{
}
