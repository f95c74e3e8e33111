/*
 * Declares an empty event class that closes the generic BaseEvent over AllianceDataType.
 */
using Common.Event;

public class AllianceDataEvent : BaseEvent<AllianceDataType>
{

}
