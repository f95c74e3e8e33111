/*
 * Declares an empty event class that closes the generic BaseEvent over UpdateUserDataType.
 */
using Common.Event;

namespace UpdateUserData.Event
{
    public class UpdateUserDataEvent : BaseEvent<UpdateUserDataType>
    {

    }
}
