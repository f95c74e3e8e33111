namespace Engine.Net
{
    /// <summary>
    /// Unlike the other network events, the type argument is Json rather than the class itself.
    /// </summary>
    public class NetSystemEvent : NetBaseEvent<Json>
    {
        
    }
}
