/*
 * Card pack event keyed by CardPackEventType, adding nothing to BaseEvent.
 */
using Common.Event;

public class CardPackEvent : BaseEvent<CardPackEventType>
{

}
