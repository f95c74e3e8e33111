/*
 * Specializes BaseEvent for AchieveEventType values, adding only a parameterless constructor.
 */
using Common.Event;

public class AchieveEvent : BaseEvent<AchieveEventType>
{
    public AchieveEvent()
    {
    }
}
