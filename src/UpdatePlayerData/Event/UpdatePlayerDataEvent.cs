/*
 * Declares an empty event class that closes the generic BaseEvent over UpdatePlayerDataType.
 */
using Common.Event;

namespace UpdatePlayerData.Event
{
    public class UpdatePlayerDataEvent : BaseEvent<UpdatePlayerDataType>
    {

    }
}
