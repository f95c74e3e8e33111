/*
 * Declares an empty event class that closes the generic BaseEvent over LongPollingType.
 */
using Common.Event;

public class LongPollingDataEvent : BaseEvent<LongPollingType>
{

}
