/// <summary>
/// An event type carrying an UpdateBuildStatusType payload, with no members of its own.
/// </summary>
public class AllBuildStatusEvent : Common.Event.BaseEvent<UpdateBuildStatusType>
{

}
