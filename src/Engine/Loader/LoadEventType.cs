namespace Engine.Loader
{
    /// <summary>
    /// Event names carried by LoadEvent.EvtType.
    /// </summary>
    public static class LoadEventType
    {
        public const string EVENT_TYPE_LOAD_COMPLETE = "LoadComplete";
        public const string EVENT_TYPE_LOAD_PROGRESS = "LoadProgress";
    }
}
