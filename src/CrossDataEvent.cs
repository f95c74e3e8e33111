/*
 * Declares an empty event class that closes the generic BaseEvent over CrossDataType.
 */
using Common.Event;

public class CrossDataEvent : BaseEvent<CrossDataType>
{

}
