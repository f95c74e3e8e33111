/*
 * Declares an empty event class that closes the generic BaseEvent over EditDataType.
 */
using Common.Event;

namespace Assets.Common.Scripts.Event.EditDataEvent
{
    public class EditDataEvent : BaseEvent<EditDataType>
    {

    }
}
