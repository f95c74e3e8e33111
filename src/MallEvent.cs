/*
 * Mall event channel keyed by MallEventType; MallDB uses it for countdown updates.
 */
using Common.Event;

public class MallEvent : BaseEvent<MallEventType>
{
}
