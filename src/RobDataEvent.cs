using Common.Event;

/// <summary>
/// Adds no members; typed by RobDataType through BaseEvent.
/// </summary>
public class RobDataEvent : BaseEvent<RobDataType>
{

}
