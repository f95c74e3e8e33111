/*
 * Event class keyed by DialogueEventType values, adding nothing to BaseEvent.
 */
using Common.Event;
using UnityEngine.Events;

namespace Dialogue
{
    public class DialogueEvent : BaseEvent<DialogueEventType>
    {

    }
}
